using UnityEngine;

public class BitUtil2 : MonoBehaviour {

	[HideInInspector]
	public AppData2 apdat_ = null;

	private static byte[] split_tmpB = new byte[2];
	private static short[] split_tmpS = new short[2];
	private static int[] split_tmpI = new int[2];

	// Use this for initialization
	void Start() {

	}

	// Update is called once per frame
	void Update() {

	}

	// v の bit の ON/OFF 状態を返す
	public static bool check(int v, int bit) {
		return ((v & bit) != 0);
	}

	// v の bit を ON する
	public static int on(int v, int bit) {
		// v is a copy, so only the returned value carries the change.
		return (v |= bit);
	}

	// v の bit を OFF する
	public static int off(int v, int bit) {
		return (v = (v & ~bit));
	}

	// v の bit を ON する
	public static int on(byte v, byte bit) {
		return (v |= bit);
	}

	// v の bit を OFF する
	public static byte off(byte v, byte bit) {
		return (v = (byte)(v & ~bit));
	}

	// v の bit を ON する
	public static short on(short v, short bit) {
		return (v |= bit);
	}

	// v の bit を OFF する
	public static short off(short v, short bit) {
		return (v = (short)(v & ~bit));
	}

	// byte(high) と byte(low) から int を作る
	public static int join(byte high, byte low) {
		// Both bytes are masked so a negative low byte does not sign-extend over the high one:
		// high 0x12 and low 0xF0 give 0x12F0.
		return ((high & 0xFF) << 8 | (low & 0xFF));
	}

	// short(value) から byte(high) と byte(low) を得る
	public static byte[] split(short value) {
		split_tmpB[0] = (byte)((value & 0xFF00) >> 8);
		split_tmpB[1] = (byte)(value & 0x00FF);
		return split_tmpB;
	}

	// short(high) と short(low) から int を作る
	public static int join(short high, short low) {
		return ((high & 0xFFFF) << 16 | (low & 0xFFFF));
	}

	// int(value) から short(high) と short(low) を得る
	public static short[] split(int value) {
		// The shift takes the upper 16 bits as a long and the cast keeps the sign, so 0xFFFF0001
		// gives -1 and 1.
		split_tmpS[0] = (short)((value & 0xFFFF0000) >> 16);
		split_tmpS[1] = (short)(value & 0x0000FFFF);
		return split_tmpS;
	}

	// int(high) と int(low) から long を作る
	public static long join(int high, int low) {
		// Masking with a uint constant widens each half without sign extension, so a negative low
		// half leaves the high half intact.
		return ((high & 0xFFFFFFFF) << 32 | (low & 0xFFFFFFFF));
	}

	// int(value) から int(high) と int(low) を得る
	public static int[] split(long value) {
		split_tmpI[0] = (int)(((ulong)value & 0xFFFFFFFF00000000) >> 32);
		split_tmpI[1] = (int)(value & 0x00000000FFFFFFFF);
		return split_tmpI;
	}

}

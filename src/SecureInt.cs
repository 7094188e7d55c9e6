/// <summary>
/// Wraps an int in SecureNumber, storing and reading it through setLong and getLong; get truncates
/// the stored long to int.
/// </summary>
public class SecureInt : SecureNumber {
	public SecureInt() {
	}

	public SecureInt(int value) : base(value) {
	}

	public SecureInt(SecureInt src) {
		setLong(src.getLong());
	}

	protected SecureInt set(int value) {
		setLong(value);
		return this;
	}

	protected SecureInt set(SecureInt value) {
		setLong(value.getLong());
		return this;
	}

	public int get() {
		return (int)getLong();
	}

	public static SecureInt[] array(int n) {
		SecureInt[] ret = new SecureInt[n];
		for (int i = 0; i < ret.GetLength(0); i++) {
			ret[i] = new SecureInt();
		}
		return ret;
	}

	public static SecureInt[][] array(int n1, int n2) {
		SecureInt[][] ret = new SecureInt[n1][];
		for (int i = 0; i < ret.GetLength(0); i++) {
			ret[i] = new SecureInt[n2];
			for (int j = 0; j < ret[i].GetLength(0); j++) {
				ret[i][j] = new SecureInt();
			}
		}
		return ret;
	}

	/// <summary>
	/// Every null element of dstArray is filled first, even outside the copied range; set copies
	/// values, so elements stay distinct objects.
	/// </summary>
	public static void arraycopy(SecureInt[] srcArray, int srcIndex, SecureInt[] dstArray, int dstIndex, int length) {
		for (int i = 0; i < dstArray.GetLength(0); i++) {
			if (dstArray[i] == null) {
				dstArray[i] = new SecureInt();
			}
		}
		// Copying forward within one array runs backward so overlapping source elements are read
		// before being overwritten.
		if (srcArray == dstArray && srcIndex < dstIndex) {
			for (int i = length - 1; i >= 0; i--) {
				dstArray[dstIndex + i].set(srcArray[srcIndex + i]);
			}
		} else {
			for (int i = 0; i < length; i++) {
				dstArray[dstIndex + i].set(srcArray[srcIndex + i]);
			}
		}
	}

}

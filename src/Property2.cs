/*
 * Holds five typed lists (nested Property2 objects, ints, longs, UTF-8 strings and byte arrays)
 * and moves them to and from a binary stream through StreamUtil2. toByteArray writes a section
 * count and then, for each type index, its element count and elements. load reads that layout back
 * and passes each section to read, which fills the matching list. setData and the copy constructor
 * copy arrays instead of keeping the caller's, recursing into nested properties. A nested property
 * is written as a block holding its own toByteArray output, so a whole tree round-trips.
 */
using System.IO;

public class Property2 {
	public static int TYPE_PRO = 0;
	public static int TYPE_INT = 1;
	public static int TYPE_LNG = 2;
	public static int TYPE_STR = 3;
	public static int TYPE_BIN = 4;
	/// <summary>
	/// TYPE_END is the section count returned by getTypeNum, so toByteArray writes exactly the
	/// sections 0 through 4.
	/// </summary>
	private static int TYPE_END = 5;
	public Property2[] pros;
	public int[] ints;
	public long[] lngs;
	public string[] strs;
	public byte[][] bins;

	public Property2() {
	}

	/// <summary>
	/// Each argument may be null, which leaves that list null.
	/// </summary>
	public Property2(Property2[] pros, int[] ints, long[] lngs, string[] strs, byte[][] bins) {
		setData(ints);
		setData(lngs);
		setData(strs);
		setData(bins);
		setData(pros);
	}

	/// <summary>
	/// A null source leaves every list null, so setData(Property2[]) turns a null element into an
	/// empty Property2.
	/// </summary>
	public Property2(Property2 property) {
		if (property == null) {
			return;
		}

		setData(property.ints);
		setData(property.lngs);
		setData(property.strs);
		setData(property.bins);
		setData(property.pros);
	}

	public void setData(int[] data) {
		ints = null;
		if (data == null) {
			return;
		}
		ints = new int[data.GetLength(0)];
		System.Array.Copy(data, 0, ints, 0, ints.GetLength(0));
	}

	public void setData(long[] data) {
		lngs = null;
		if (data == null) {
			return;
		}
		lngs = new long[data.GetLength(0)];
		System.Array.Copy(data, 0, lngs, 0, lngs.GetLength(0));
	}

	public void setData(string[] data) {
		strs = null;
		if (data == null) {
			return;
		}
		strs = new string[data.GetLength(0)];
		System.Array.Copy(data, 0, strs, 0, strs.GetLength(0));
	}

	/// <summary>
	/// Each inner array is copied on its own; a null inner array makes GetLength throw a
	/// NullReferenceException.
	/// </summary>
	public void setData(byte[][] data) {
		bins = null;
		if (data == null) {
			return;
		}
		bins = new byte[data.GetLength(0)][];
		for (int i = 0; i < bins.GetLength(0); i++) {
			bins[i] = new byte[data[i].GetLength(0)];
			System.Array.Copy(data[i], 0, bins[i], 0, bins[i].GetLength(0));
		}
	}

	public void setData(Property2[] data) {
		pros = null;
		if (data == null) {
			return;
		}
		pros = new Property2[data.GetLength(0)];
		for (int i = 0; i < pros.GetLength(0); i++) {
			pros[i] = new Property2(data[i]);
		}
	}

	public void load(byte[] data) {
		using (MemoryStream stream = new MemoryStream(data)) {
			using (BinaryReader br = new BinaryReader(stream)) {
				load(br);
			}
		}
	}

	/// <summary>
	/// Reads the section count and then, per section, its type and element count; read consumes no
	/// element data for a type outside 0 to 4.
	/// </summary>
	public void load(BinaryReader br) {
		int typeNum = StreamUtil2.readInt(br);
		for (int i = 0; i < typeNum; i++) {
			int type, size;
			byte[] ids = null;
			type = StreamUtil2.readInt(br);
			size = StreamUtil2.readInt(br);

			read(br, type, size, ids);
		}
	}

	public byte[] toByteArray() {
		using (MemoryStream stream = new MemoryStream()) {
			using (BinaryWriter bw = new BinaryWriter(stream)) {
				toByteArray(bw);
				return stream.ToArray();
			}
		}
	}

	/// <summary>
	/// Null or empty lists still get a header with size 0, so a property holding only ints {7, 8}
	/// writes the ints 5, 0, 0, 1, 2, 7, 8, 2, 0, 3, 0, 4, 0.
	/// </summary>
	public void toByteArray(BinaryWriter bw) {
		int typeNum = getTypeNum();
		StreamUtil2.writeInt(bw, typeNum);
		for (int i = 0; i < typeNum; i++) {
			StreamUtil2.writeInt(bw, i);
			StreamUtil2.writeInt(bw, size(i));
			write(bw, i);
		}
	}

	/// <summary>
	/// An existing list keeps its length: elements past it are read and dropped, and indexes the
	/// stream doesn't reach keep their old values; only a null list is allocated at size.
	/// </summary>
	protected void read(BinaryReader br, int type, int size, byte[] ids) {
		if (type == TYPE_PRO) {
			if (pros == null) {
				pros = new Property2[size];
			}
			for (int i = 0; i < size; i++) {
				// Each nested element is loaded on top of a copy of the element already at that
				// index, so the lists it held keep their lengths.
				Property2 tmp = new Property2(i < pros.GetLength(0) ? pros[i] : null);
				tmp.load(StreamUtil2.read(br, true));
				if (0 <= i && i < pros.GetLength(0)) {
					pros[i] = tmp;
				}
			}
		} else if (type == TYPE_INT) {
			if (ints == null) {
				ints = new int[size];
			}
			for (int i = 0; i < size; i++) {
				int tmp = StreamUtil2.readInt(br);
				if (0 <= i && i < ints.GetLength(0)) {
					ints[i] = tmp;
				}
			}
		} else if (type == TYPE_LNG) {
			if (lngs == null) {
				lngs = new long[size];
			}
			for (int i = 0; i < size; i++) {
				long tmp = StreamUtil2.readLong(br);
				if (0 <= i && i < lngs.GetLength(0)) {
					lngs[i] = tmp;
				}
			}
		} else if (type == TYPE_STR) {
			if (strs == null) {
				strs = new string[size];
			}
			for (int i = 0; i < size; i++) {
				byte[] tmp = StreamUtil2.read(br, true);
				if (0 <= i && i < strs.GetLength(0)) {
					strs[i] = System.Text.Encoding.UTF8.GetString(tmp);
				}
			}
		} else if (type == TYPE_BIN) {
			if (bins == null) {
				bins = new byte[size][];
			}
			for (int i = 0; i < size; i++) {
				byte[] tmp = StreamUtil2.read(br, true);
				if (0 <= i && i < bins.GetLength(0)) {
					bins[i] = tmp;
				}
			}
		}
	}

	protected void write(BinaryWriter br, int type) {
		if (type == TYPE_PRO) {
			if (pros == null) {
				return;
			}
			// Every element must be non-null, since toByteArray is called on it.
			for (int i = 0; i < pros.GetLength(0); i++) {
				StreamUtil2.write(br, pros[i].toByteArray(), true);
			}
		} else if (type == TYPE_INT) {
			if (ints == null) {
				return;
			}
			for (int i = 0; i < ints.GetLength(0); i++) {
				StreamUtil2.writeInt(br, ints[i]);
			}
		} else if (type == TYPE_LNG) {
			if (lngs == null) {
				return;
			}
			for (int i = 0; i < lngs.GetLength(0); i++) {
				StreamUtil2.writeLong(br, lngs[i]);
			}
		} else if (type == TYPE_STR) {
			if (strs == null) {
				return;
			}
			// Every string must be non-null, because Encoding.UTF8.GetBytes throws
			// ArgumentNullException on null.
			for (int i = 0; i < strs.GetLength(0); i++) {
				StreamUtil2.write(br, System.Text.Encoding.UTF8.GetBytes(strs[i]), true);
			}
		} else if (type == TYPE_BIN) {
			if (bins == null) {
				return;
			}
			for (int i = 0; i < bins.GetLength(0); i++) {
				StreamUtil2.write(br, bins[i], true);
			}
		}
	}

	/// <summary>
	/// Returns 0 for a null list or an unknown type, which toByteArray writes as an empty section.
	/// </summary>
	public int size(int type) {
		if (type == TYPE_PRO && pros != null) {
			return pros.GetLength(0);
		} else if (type == TYPE_INT && ints != null) {
			return ints.GetLength(0);
		} else if (type == TYPE_LNG && lngs != null) {
			return lngs.GetLength(0);
		} else if (type == TYPE_STR && strs != null) {
			return strs.GetLength(0);
		} else if (type == TYPE_BIN && bins != null) {
			return bins.GetLength(0);
		} else {
			return 0;
		}
	}

	public int getTypeNum() {
		return TYPE_END;
	}

	/// <summary>
	/// Returns null for any type outside 0 to 4.
	/// </summary>
	public string getTypeTag(int type) {
		if (type == TYPE_PRO) {
			return "pro";
		} else if (type == TYPE_INT) {
			return "int";
		} else if (type == TYPE_LNG) {
			return "lng";
		} else if (type == TYPE_STR) {
			return "str";
		} else if (type == TYPE_BIN) {
			return "bin";
		} else {
			return null;
		}
	}

}

using mySystem.util;

namespace appli.script
{
	/// <summary>
	/// Reads one master-data row field by field, for the load(string[]) of each data class. A row
	/// is comma-separated; a field list of variable length is its count then its items, as in
	/// AppData.loadEvent ("2,1,5,3,7"), and a table is its row count then each row as such a list.
	/// A short row or a non-numeric number throws.
	/// </summary>
	public class RowReader
	{
		private string[] cols_;
		private int pos_;

		public RowReader(string row)
		{
			cols_ = StringUtil.split(row, ",");
		}

		public string str()
		{
			return cols_[pos_++];
		}

		public int num()
		{
			return int.Parse(cols_[pos_++]);
		}

		/// <summary>n numbers, without a count.</summary>
		public int[] nums(int n)
		{
			int[] ret = new int[n];
			for (int i = 0; i < n; i++)
			{
				ret[i] = num();
			}
			return ret;
		}

		/// <summary>n strings, without a count.</summary>
		public string[] strs(int n)
		{
			string[] ret = new string[n];
			for (int i = 0; i < n; i++)
			{
				ret[i] = str();
			}
			return ret;
		}

		/// <summary>A count, then that many numbers.</summary>
		public int[] array()
		{
			return nums(num());
		}

		/// <summary>A count, then that many strings.</summary>
		public string[] strArray()
		{
			return strs(num());
		}

		/// <summary>A row count, then each row as a count and its numbers.</summary>
		public int[][] table()
		{
			int[][] ret = new int[num()][];
			for (int i = 0; i < ret.Length; i++)
			{
				ret[i] = array();
			}
			return ret;
		}
	}
}

using System.IO;

namespace mySystem.io
{
	// Phone-style record store: named stores of numbered records, ids from 0. Each record is a
	// file <id>.rec in RecordStore/<name>/ under Application.persistentDataPath. A missing record
	// throws on read, as on the phone.
	public class RecordStore
	{
		private string dir_;

		private RecordStore(string dir)
		{
			dir_ = dir;
		}

		private static string root()
		{
			return Path.Combine(UnityEngine.Application.persistentDataPath, "RecordStore");
		}

		/// <summary>Makes the storage folder if it is not there yet; existing stores are kept.</summary>
		public static void createRecordStore()
		{
			Directory.CreateDirectory(root());
		}

		/// <summary>Opens the store, creating it empty when absent.</summary>
		public static RecordStore openRecordStore(string name)
		{
			string dir = Path.Combine(root(), name);
			Directory.CreateDirectory(dir);
			return new RecordStore(dir);
		}

		public static byte[] readRecord(string name, int id)
		{
			RecordStore rs = openRecordStore(name);
			try
			{
				return rs.readRecord(id);
			}
			finally
			{
				rs.closeRecordStore();
			}
		}

		public static void writeRecord(string name, int id, byte[] data)
		{
			RecordStore rs = openRecordStore(name);
			try
			{
				rs.writeRecord(id, data);
			}
			finally
			{
				rs.closeRecordStore();
			}
		}

		private string file(int id)
		{
			return Path.Combine(dir_, id + ".rec");
		}

		/// <summary>
		/// Adds an empty record after the last one and returns its id. size is the room the phone
		/// reserved for it; files grow as needed, so it is not used.
		/// </summary>
		public int addRecord(int size)
		{
			int id = getNumRecords();
			File.WriteAllBytes(file(id), new byte[0]);
			return id;
		}

		/// <summary>Records are numbered without gaps, so the count is the first free id.</summary>
		public int getNumRecords()
		{
			int n = 0;
			while (File.Exists(file(n)))
			{
				n++;
			}
			return n;
		}

		public int getRecordSize(int id)
		{
			return (int)new FileInfo(file(id)).Length;
		}

		public byte[] readRecord(int id)
		{
			return File.ReadAllBytes(file(id));
		}

		/// <summary>Writing past the end adds empty records up to id.</summary>
		public void writeRecord(int id, byte[] data)
		{
			for (int i = getNumRecords(); i < id; i++)
			{
				File.WriteAllBytes(file(i), new byte[0]);
			}
			File.WriteAllBytes(file(id), data);
		}

		public void closeRecordStore()
		{
		}
	}
}

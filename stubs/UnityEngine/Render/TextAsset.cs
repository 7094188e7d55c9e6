// Part of the Unity engine stand-in: UnityEngine.TextAsset.
using System;
using System.Collections.Generic;
using System.Text;

namespace UnityEngine
{
	// A file from Resources: its bytes, and its text read as UTF-8 (a byte order mark is dropped).
	public class TextAsset : Object
	{
		readonly byte[] bytes_;

		// For Resources.Load: name is the asset's name, bytes the file's contents.
		public TextAsset(string name, byte[] bytes)
		{
			this.name = name;
			bytes_ = bytes ?? new byte[0];
		}

		public byte[] bytes { get { return (byte[])bytes_.Clone(); } }

		public string text
		{
			get
			{
				int start = bytes_.Length >= 3 && bytes_[0] == 0xEF && bytes_[1] == 0xBB && bytes_[2] == 0xBF ? 3 : 0;
				return Encoding.UTF8.GetString(bytes_, start, bytes_.Length - start);
			}
		}
	}
}

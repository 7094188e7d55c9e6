namespace mySystem.ui
{
	// Font metrics without a renderer: a full-width character is size_ pixels wide, a half-width
	// one (ASCII, half-width kana) half of it.
	public class Font
	{
		private int size_ = 12;

		public float stringWidthF(string str)
		{
			float w = 0;
			foreach (char c in str)
			{
				w += (c < 0x80 || (c >= 0xff61 && c <= 0xff9f)) ? size_ / 2f : size_;
			}
			return w;
		}
	}
}

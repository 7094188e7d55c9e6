namespace mySystem.ui
{
    // Font metrics without a renderer: a full-width character is size_ pixels wide, a half-width
    // one (ASCII, half-width kana) half of it.
    public class Font
    {
        private int size_ = 12;

        public Font()
        {
        }

        public Font(Font font)
        {
            copy(font);
        }

        public void copy(Font font)
        {
            size_ = font.size_;
        }

        public int getSize()
        {
            return size_;
        }

        public void setSize(int size)
        {
            size_ = size;
        }

        /// <summary>Line height in unscaled pixels: the size.</summary>
        public int getHeight()
        {
            return size_;
        }

        /// <summary>
        /// Fits the font to the drawing scale (percent). Graphics scales text itself when it draws
        /// (screen size = height * scale / 100), so the size and metrics stay unscaled and nothing
        /// changes here.
        /// </summary>
        public void adjustFontSize(int scale)
        {
        }

        /// <summary>Width of str in whole pixels (stringWidthF rounded down).</summary>
        public int stringWidth(string str)
        {
            return (int)stringWidthF(str);
        }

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

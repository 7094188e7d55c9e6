namespace mySystem.ui
{
    // Layout hint for a text outside Japanese, written "font,x,y,anchor": an empty field keeps
    // the caller's value, "+n"/"-n" moves it, a plain number replaces it. "10,,+2" is font size
    // 10, same x, 2 pixels lower.
    public class TextFormat
    {
        private string[] fields_;

        public TextFormat(string spec)
        {
            fields_ = spec.Split(',');
        }

        private float apply(int index, float value)
        {
            if (index >= fields_.Length || fields_[index].Trim().Length == 0)
            {
                return value;
            }
            string f = fields_[index].Trim();
            float n = float.Parse(f, System.Globalization.CultureInfo.InvariantCulture);
            return (f[0] == '+' || f[0] == '-') ? value + n : n;
        }

        /// <summary>Font size, or -1 when the format keeps the current font.</summary>
        public int getFont()
        {
            return (int)apply(0, -1);
        }

        public float getX(float x)
        {
            return apply(1, x);
        }

        public float getY(float y)
        {
            return apply(2, y);
        }

        public int getAnchor(int anchor)
        {
            return (int)apply(3, anchor);
        }
    }
}

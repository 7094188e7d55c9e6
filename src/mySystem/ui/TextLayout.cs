using System.Collections.Generic;

namespace mySystem.ui
{
    // A block of text in a box: lines break at '\n' and wherever the next character would pass the
    // box's width, and the block as a whole is placed in the box by the anchor.
    public class TextLayout
    {
        /// <summary>
        /// Draws text in the box (x, y, w, h) in color, lineGap pixels between lines; anchor is
        /// Graphics.ANCHOR_LEFT/CENTER/RIGHT or'ed with ANCHOR_TOP/MIDDLE/BOTTOM.
        /// </summary>
        public static void draw(Graphics g, string text, int x, int y, int w, int h, int color, int lineGap, int anchor)
        {
            Font font = g.getFont();
            List<string> lines = new List<string>();
            foreach (string para in text.Split('\n'))
            {
                string line = string.Empty;
                foreach (char c in para)
                {
                    if (line.Length > 0 && font.stringWidthF(line + c) > w)
                    {
                        lines.Add(line);
                        line = string.Empty;
                    }
                    line += c;
                }
                lines.Add(line);
            }
            int lineH = font.getHeight() + lineGap;
            int blockH = lines.Count * lineH - lineGap;
            float top = y;
            if ((anchor & Graphics.ANCHOR_MIDDLE) != 0)
            {
                top = y + (h - blockH) / 2f;
            }
            else if ((anchor & Graphics.ANCHOR_BOTTOM) != 0)
            {
                top = y + h - blockH;
            }
            float left = x;
            int hAnchor = Graphics.ANCHOR_LEFT;
            if ((anchor & Graphics.ANCHOR_CENTER) != 0)
            {
                left = x + w / 2f;
                hAnchor = Graphics.ANCHOR_CENTER;
            }
            else if ((anchor & Graphics.ANCHOR_RIGHT) != 0)
            {
                left = x + w;
                hAnchor = Graphics.ANCHOR_RIGHT;
            }
            g.setColor(color);
            for (int i = 0; i < lines.Count; i++)
            {
                g.drawString(lines[i], left, top + i * lineH, hAnchor | Graphics.ANCHOR_TOP);
            }
        }
    }
}

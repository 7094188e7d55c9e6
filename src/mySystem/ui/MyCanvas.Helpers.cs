using System;
using System.Collections.Generic;
using bririlin.unity.form;
using mySystem.lib.geom;
using mySystem.lib.graphics;
using mySystem.util;

namespace mySystem.ui
{
    // The game's drawing helpers over Graphics, its camera, and small number/string helpers.
    //
    // Drawing through these helpers is moved by the draw offset (setOffsetPos: the top left of the
    // window being drawn) and, while the camera is in use (useCamera), back by the camera. The
    // camera is a Vector2D in 1/4096 pixels: the map point shown at the screen's top left.
    // drawString's y is the text's baseline (its bottom), as on the phone.
    public partial class MyCanvas
    {
        /// <summary>The form id of the game (map) screen: AppData.FORMID_GAME.</summary>
        public const int SCENE_GAME = 1;

        // getAnchorPos / drawAnchorString: where the thing goes in its area.
        public const int ANCHOR_WIDTH_CENTER = 1;
        private const int ANCHOR_HEIGHT_CENTER = 2;
        /// <summary>Centred both ways (ANCHOR_WIDTH_CENTER and the height centre).</summary>
        public const int ANCHOR_CENTER = ANCHOR_WIDTH_CENTER | ANCHOR_HEIGHT_CENTER;
        /// <summary>Against the right edge of the area.</summary>
        public const int ANCHOR_RIGHT = 4;

        // Colours for setColor(g, color), packed ARGB as Graphics' colours.
        public const int DEFAULT_COLOR_BLACK = -16777216;
        public const int DEFAULT_COLOR_BLUE = -16776961;
        public const int DEFAULT_COLOR_RED = -65536;
        public const int DEFAULT_COLOR_GRAY = -8355712;
        /// <summary>Behind the focused row or button: light orange (255, 184, 97).</summary>
        public const int DEFAULT_CURSOR_COLOR = unchecked((int)0xffffb861);

        /// <summary>The phone's display in game pixels, which centerCamera centres on.</summary>
        public const int DISPLAY_AREA_WIDTH = 240;
        public const int DISPLAY_AREA_HEIGHT = 240;

        /// <summary>The forms by form id (AppData.FORMID_TITLE 0 .. FORMID_SP 5), set by the application.</summary>
        public FormBase[] forms_ = new FormBase[6];

        /// <summary>The draw offset set by setOffsetPos; add it to a window position to get the screen's.</summary>
        public static int drawOffsetPos_x;
        public static int drawOffsetPos_y;

        private static Vector2D camera_ = new Vector2D();
        private static bool useCamera_;

        // The camera's limits in pixels (setCameraMinMaxArea); none until set.
        private static bool cameraArea_;
        private static int cameraMinX_;
        private static int cameraMinY_;
        private static int cameraMaxX_;
        private static int cameraMaxY_;

        // sin of each whole degree, times 10000.
        private static readonly int[] SIN_TABLE = makeSinTable();

        private Random random_ = new Random();

        // setUseVib: whether VibStart may vibrate.
        private bool useVib_;

        // While set (stopUpDataKey), the game's key queries see no key.
        private bool keyStopped_;

        // Releases made by keyUp/keyClick not yet seen by getReleasedKey, and the frame each was
        // seen on, as pressed_/pulseFrame_ for presses.
        private HashSet<int> released_ = new HashSet<int>();
        private Dictionary<int, int> releaseFrame_ = new Dictionary<int, int>();

        //------------------------------------------------------------
        // 描画
        //------------------------------------------------------------

        private static int toX(int x)
        {
            return x + drawOffsetPos_x - (useCamera_ ? camera_.x / 4096 : 0);
        }

        private static int toY(int y)
        {
            return y + drawOffsetPos_y - (useCamera_ ? camera_.y / 4096 : 0);
        }

        /// <summary>Moves later drawing through these helpers by (x, y): the top left of the window drawn.</summary>
        public void setOffsetPos(int x, int y)
        {
            drawOffsetPos_x = x;
            drawOffsetPos_y = y;
        }

        public void setColor(Graphics g, int color)
        {
            g.setColor(color);
        }

        public void setColor(Graphics g, int r, int gr, int b)
        {
            g.setColor(r, gr, b);
        }

        /// <summary>The font the frame's Graphics draws with (a shared copy: do not keep it).</summary>
        public Font getFont()
        {
            return getGraphics().getFont();
        }

        /// <summary>Draws str with its left end at x and its baseline (bottom) at y.</summary>
        public void drawString(Graphics g, string str, int x, int y)
        {
            g.drawString(str, toX(x), toY(y), Graphics.ANCHOR_LEFT | Graphics.ANCHOR_BOTTOM);
        }

        /// <summary>
        /// Draws str with its baseline at y, placed by anchor against x: ANCHOR_WIDTH_CENTER centred
        /// on x, ANCHOR_RIGHT ending at x, else starting at x (-1: centred).
        /// </summary>
        public void drawString(Graphics g, string str, int x, int y, int anchor)
        {
            int w = g.getFont().stringWidth(str);
            if ((anchor & ANCHOR_WIDTH_CENTER) != 0)
            {
                x -= w / 2;
            }
            else if ((anchor & ANCHOR_RIGHT) != 0)
            {
                x -= w;
            }
            drawString(g, str, x, y);
        }

        /// <summary>Draws str placed by Graphics' anchor flags (Graphics.ANCHOR_LEFT/CENTER/RIGHT, TOP/MIDDLE/BOTTOM; y the top by default).</summary>
        public void drawStringAnchor(Graphics g, string str, int x, int y, int anchor)
        {
            g.drawString(str, toX(x), toY(y), anchor);
        }

        /// <summary>
        /// Draws str placed by anchor in the area w by h at (x, y). The baseline is y, or, when the
        /// height is centred, the bottom of the centred text.
        /// </summary>
        public void drawAnchorString(Graphics g, string str, int x, int y, int w, int h, int anchor)
        {
            Font font = g.getFont();
            int fh = font.getHeight();
            int[] pos = getAnchorPos(font.stringWidth(str), fh, x, y, w, h, anchor);
            drawString(g, str, pos[0], (anchor & ANCHOR_HEIGHT_CENTER) != 0 ? pos[1] + fh : y);
        }

        /// <summary>
        /// The top left {x, y} of a w by h box placed by anchor in the area areaW by areaH whose top
        /// left is (x, y). What anchor does not move stays at x or y.
        /// </summary>
        public static int[] getAnchorPos(int w, int h, int x, int y, int areaW, int areaH, int anchor)
        {
            int[] pos = { x, y };
            if ((anchor & ANCHOR_WIDTH_CENTER) != 0)
            {
                pos[0] = x + (areaW - w) / 2;
            }
            else if ((anchor & ANCHOR_RIGHT) != 0)
            {
                pos[0] = x + areaW - w;
            }
            if ((anchor & ANCHOR_HEIGHT_CENTER) != 0)
            {
                pos[1] = y + (areaH - h) / 2;
            }
            return pos;
        }

        public void drawImage(Graphics g, Image image, int x, int y)
        {
            g.drawImage(image, toX(x), toY(y));
        }

        /// <summary>Draws the w by h part of image at (sx, sy).</summary>
        public void drawImage(Graphics g, Image image, int x, int y, int sx, int sy, int w, int h)
        {
            g.drawImage(image, toX(x), toY(y), sx, sy, w, h);
        }

        /// <summary>Draws sprite (its u, v, w, h cut of image) at (x, y) moved by the sprite's x, y.</summary>
        public void drawImage(Graphics g, Image image, MySprite sprite, int x, int y)
        {
            drawImage(g, image, x + sprite.x, y + sprite.y, sprite.u, sprite.v, sprite.w, sprite.h);
        }

        public void fillRect(Graphics g, int x, int y, int w, int h)
        {
            g.fillRect(toX(x), toY(y), w, h);
        }

        public void drawRect(Graphics g, int x, int y, int w, int h)
        {
            g.drawRect(toX(x), toY(y), w, h);
        }

        public void drawLine(Graphics g, int x1, int y1, int x2, int y2)
        {
            g.drawLine(toX(x1), toY(y1), toX(x2), toY(y2));
        }

        /// <summary>The outline of the w by h rectangle at (x, y) with its corners cut off by r pixels.</summary>
        public void drawArcRect(Graphics g, int x, int y, int w, int h, int r)
        {
            drawLine(g, x + r, y, x + w - r, y);
            drawLine(g, x + r, y + h, x + w - r, y + h);
            drawLine(g, x, y + r, x, y + h - r);
            drawLine(g, x + w, y + r, x + w, y + h - r);
            drawLine(g, x, y + r, x + r, y);
            drawLine(g, x + w - r, y, x + w, y + r);
            drawLine(g, x, y + h - r, x + r, y + h);
            drawLine(g, x + w - r, y + h, x + w, y + h - r);
        }

        /// <summary>Clips later drawing to the rectangle (replacing the clip).</summary>
        public void setClip(Graphics g, int x, int y, int w, int h)
        {
            g.setClip(toX(x), toY(y), w, h);
        }

        /// <summary>Clips later drawing also to the rectangle.</summary>
        public void clipRect(Graphics g, int x, int y, int w, int h)
        {
            g.clipRect(toX(x), toY(y), w, h);
        }

        /// <summary>Clips g to the screen rectangle, taken as it is (no offset, no camera).</summary>
        public static void setDrawArea(Graphics g, int x, int y, int w, int h)
        {
            g.setClip(x, y, w, h);
        }

        /// <summary>Lets g draw on the whole screen again.</summary>
        public static void setDefDrawArea(Graphics g)
        {
            g.clearClip();
        }

        //------------------------------------------------------------
        // カメラ
        //------------------------------------------------------------

        /// <summary>Takes camera's position as the camera's (a copy: later changes to camera are not seen).</summary>
        public static void setCamera(Vector2D camera)
        {
            camera_.copy(camera);
        }

        /// <summary>The camera's own position (setCamera copies into it).</summary>
        public static Vector2D getCamera()
        {
            return camera_;
        }

        /// <summary>Drawing through the helpers is moved by the camera until unuseCamera.</summary>
        public static void useCamera()
        {
            useCamera_ = true;
        }

        public static void unuseCamera()
        {
            useCamera_ = false;
        }

        /// <summary>Keeps cameras placed by centerCamera so that the view stays in the area (pixels).</summary>
        public static void setCameraMinMaxArea(int minX, int minY, int maxX, int maxY)
        {
            cameraArea_ = true;
            cameraMinX_ = minX;
            cameraMinY_ = minY;
            cameraMaxX_ = maxX;
            cameraMaxY_ = maxY;
        }

        public static void deleteCameraMinMaxArea()
        {
            cameraArea_ = false;
        }

        /// <summary>
        /// Moves camera (1/4096 pixels) towards centring pos (1/4096 pixels) in a w by h display
        /// drawn at scale percent: by 1/div of the way (1: all of it). With an area set, the view
        /// is kept inside it, its top left winning when the area is smaller than the view.
        /// </summary>
        public static void centerCamera(Vector2D camera, Vector2D pos, int w, int h, int scale, int div)
        {
            int viewW = w * 100 / scale;
            int viewH = h * 100 / scale;
            int x = pos.x - viewW / 2 * 4096;
            int y = pos.y - viewH / 2 * 4096;
            if (cameraArea_)
            {
                x = Math.Max(Math.Min(x, (cameraMaxX_ - viewW) * 4096), cameraMinX_ * 4096);
                y = Math.Max(Math.Min(y, (cameraMaxY_ - viewH) * 4096), cameraMinY_ * 4096);
            }
            camera.x += (x - camera.x) / div;
            camera.y += (y - camera.y) / div;
        }

        //------------------------------------------------------------
        // キー
        //------------------------------------------------------------

        /// <summary>True on the frame the key goes down (checkKeyPulse), unless key updates are stopped.</summary>
        public bool getKeyD(int key)
        {
            return !keyStopped_ && checkKeyPulse(key);
        }

        /// <summary>True on the frame the key goes down, then at the repeat rate while held (checkKeyRepeat).</summary>
        public bool getKeyDtoA(int key)
        {
            return !keyStopped_ && checkKeyRepeat(key);
        }

        /// <summary>Frames the key has been held since getKeyDtoA saw it go down; 0 when not held.</summary>
        public int getKeyWaitTime(int key)
        {
            int down;
            if (keyStopped_ || !getKeyA(key) || !downFrame_.TryGetValue(key, out down))
            {
                return 0;
            }
            return UnityEngine.Time.frameCount - down;
        }

        /// <summary>True on the frame the key goes up.</summary>
        public bool getReleasedKey(int key)
        {
            if (keyStopped_)
            {
                return false;
            }
            if (UnityEngine.Input.GetKeyUp(keyCode(key)) && clearFrame_ != UnityEngine.Time.frameCount)
            {
                return true;
            }
            if (released_.Remove(key))
            {
                releaseFrame_[key] = UnityEngine.Time.frameCount;
            }
            int frame;
            return releaseFrame_.TryGetValue(key, out frame) && frame == UnityEngine.Time.frameCount;
        }

        /// <summary>Stops the game's key queries (getKeyD, getKeyDtoA, ...) until reStartUpDataKey; input so far is dropped.</summary>
        public void stopUpDataKey()
        {
            clearKeyBuffer();
            keyStopped_ = true;
        }

        public void reStartUpDataKey()
        {
            clearKeyBuffer();
            keyStopped_ = false;
        }

        // keyUp and keyClick release a key: getReleasedKey sees it once.
        private void release(int key)
        {
            released_.Add(key);
        }

        //------------------------------------------------------------
        // 端末
        //------------------------------------------------------------

        /// <summary>Turns vibration (VibStart) on or off.</summary>
        public void setUseVib(bool use)
        {
            useVib_ = use;
        }

        /// <summary>
        /// Vibrates when vibration is on (setUseVib); the engine's vibration has one length, so time
        /// (tenths of a second) is not used.
        /// </summary>
        public void VibStart(int time)
        {
            if (useVib_)
            {
                UnityEngine.Handheld.Vibrate();
            }
        }

        /// <summary>Set: the player chose to quit, and the application ends (IApplication.terminate).</summary>
        public void setAppliTerminateFlag(bool flag)
        {
            if (flag)
            {
                bririlin.unity.ui.IApplication.getCurrentApp().terminate();
            }
        }

        //------------------------------------------------------------
        // 数値・文字列
        //------------------------------------------------------------

        /// <summary>A random number from min to max, both included.</summary>
        public int getRand(int min, int max)
        {
            return random_.Next(min, max + 1);
        }

        /// <summary>A random number from 0 to n - 1.</summary>
        public int getRandInt(int n)
        {
            return random_.Next(n);
        }

        /// <summary>The numbers from min to max, each once, in random order.</summary>
        public int[] getRangeRandArray(int min, int max)
        {
            int[] a = new int[max - min + 1];
            for (int i = 0; i < a.Length; i++)
            {
                a[i] = min + i;
            }
            for (int i = a.Length - 1; i > 0; i--)
            {
                int j = random_.Next(i + 1);
                int t = a[i];
                a[i] = a[j];
                a[j] = t;
            }
            return a;
        }

        private static int[] makeSinTable()
        {
            int[] t = new int[360];
            for (int i = 0; i < 360; i++)
            {
                t[i] = (int)Math.Round(Math.Sin(i * Math.PI / 180) * 10000);
            }
            return t;
        }

        /// <summary>sin of deg degrees (any whole number), times 10000.</summary>
        public static int sin(int deg)
        {
            return SIN_TABLE[(deg % 360 + 360) % 360];
        }

        /// <summary>The whole square root of n (rounded down).</summary>
        public static int sqrt(int n)
        {
            return (int)Math.Sqrt(n);
        }

        /// <summary>Sorts the rows of list by their column col (quicksort): ascending when asc, else descending.</summary>
        public static void qSort(int[][] list, int col, bool asc)
        {
            qSort(list, col, asc, 0, list.Length - 1);
        }

        private static void qSort(int[][] list, int col, bool asc, int left, int right)
        {
            if (left >= right)
            {
                return;
            }
            int pivot = list[(left + right) / 2][col];
            int i = left;
            int j = right;
            while (i <= j)
            {
                while (asc ? list[i][col] < pivot : list[i][col] > pivot) { i++; }
                while (asc ? list[j][col] > pivot : list[j][col] < pivot) { j--; }
                if (i <= j)
                {
                    int[] t = list[i];
                    list[i] = list[j];
                    list[j] = t;
                    i++;
                    j--;
                }
            }
            qSort(list, col, asc, left, j);
            qSort(list, col, asc, i, right);
        }

        /// <summary>n with a comma every three digits: 1234567 gives "1,234,567".</summary>
        public static string commaSeparate(long n)
        {
            return n.ToString("#,0", System.Globalization.CultureInfo.InvariantCulture);
        }

        /// <summary>The pieces of str between each sep, trimmed (StringUtil.split).</summary>
        public static string[] split(string str, string sep)
        {
            return StringUtil.split(str, sep);
        }

        /// <summary>StringUtil2.split: trim the pieces, leave out empty ones, let a backslash escape sep.</summary>
        public static string[] split(string str, string sep, bool trim, bool excludeZeroLength, bool escape)
        {
            return StringUtil2.split(str, sep, trim, excludeZeroLength, escape);
        }

        /// <summary>
        /// lines made into at most rows lines of at most cols full-width characters (two half-width
        /// ones for one); longer lines are broken, what does not fit in rows is left out.
        /// </summary>
        public static string[] toStrCustomArray(string[] lines, int rows, int cols)
        {
            List<string> list = new List<string>();
            for (int i = 0; i < lines.Length && list.Count < rows; i++)
            {
                string line = lines[i];
                int start = 0;
                int width = 0;
                for (int j = 0; j < line.Length; j++)
                {
                    char c = line[j];
                    int cw = (c < 0x80 || (c >= 0xff61 && c <= 0xff9f)) ? 1 : 2;
                    if (width + cw > cols * 2)
                    {
                        list.Add(line.Substring(start, j - start));
                        start = j;
                        width = 0;
                    }
                    width += cw;
                }
                list.Add(line.Substring(start));
            }
            if (list.Count > rows)
            {
                list.RemoveRange(rows, list.Count - rows);
            }
            return list.ToArray();
        }
    }
}

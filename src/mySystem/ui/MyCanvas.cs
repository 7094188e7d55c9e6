using System.Collections.Generic;
using UnityEngine;
using mySystem.surface;

namespace mySystem.ui
{
    // The framework's canvas singleton: its key input (DoJa key codes, read from the engine's
    // Input or pressed by keyDown/keyUp/keyClick), the IME box, the soft labels, the surface
    // manager and the one Graphics that draws each frame.
    public partial class MyCanvas
    {
        public const int KEY_0 = 0x00;
        public const int KEY_4 = 0x04;
        public const int KEY_6 = 0x06;
        /// <summary>The # key.</summary>
        public const int KEY_SHA = 0x0b;
        public const int KEY_LEFT = 0x10;
        public const int KEY_UP = 0x11;
        public const int KEY_RIGHT = 0x12;
        public const int KEY_DOWN = 0x13;
        public const int KEY_SELECT = 0x14;
        public const int KEY_SOFT_1 = 0x15;
        public const int KEY_SOFT_2 = 0x16;
        /// <summary>The menu key (not a DoJa key).</summary>
        public const int KEY_MENU = 0x17;

        // A held key repeats after REPEAT_DELAY frames, then every REPEAT_STEP frames.
        private const int REPEAT_DELAY = 20;
        private const int REPEAT_STEP = 4;

        private static MyCanvas instance_;

        private Dictionary<int, int> downFrame_ = new Dictionary<int, int>();

        // Keys pressed by keyDown/keyUp (soft keys, the Back key, the touch pad) rather than the
        // keyboard: held ones, and presses not yet seen by checkKeyPulse. A press is seen on the
        // first frame a check reads it, by every check in that frame.
        private HashSet<int> held_ = new HashSet<int>();
        private HashSet<int> pressed_ = new HashSet<int>();
        private Dictionary<int, int> pulseFrame_ = new Dictionary<int, int>();

        // Keys held when decideKeyState last ran, read by checkKeyState.
        private HashSet<int> state_ = new HashSet<int>();
        // The frame of the last clearKeyBuffer: keyboard presses of that frame are not seen.
        private int clearFrame_ = -1;

        // The keys decideKeyState looks at on the keyboard.
        private static readonly int[] KEYS = { KEY_0, KEY_4, KEY_6, KEY_SHA, KEY_LEFT, KEY_UP, KEY_RIGHT, KEY_DOWN, KEY_SELECT, KEY_MENU };

        private SurfaceManagerBase surfaceManager_;

        // The one Graphics that draws the frame, made on first use.
        private Graphics graphics_;

        // Soft-key labels, left (KEY_SOFT_1) and right (KEY_SOFT_2).
        private string softLabelL_;
        private string softLabelR_;

        public static MyCanvas getInstance()
        {
            if (instance_ == null)
            {
                instance_ = new MyCanvas();
            }
            return instance_;
        }

        private static KeyCode keyCode(int key)
        {
            switch (key)
            {
                case KEY_UP: return KeyCode.UpArrow;
                case KEY_DOWN: return KeyCode.DownArrow;
                case KEY_LEFT: return KeyCode.LeftArrow;
                case KEY_RIGHT: return KeyCode.RightArrow;
                case KEY_SELECT: return KeyCode.Return;
                case KEY_0: return KeyCode.Keypad0;
                case KEY_4: return KeyCode.Keypad4;
                case KEY_6: return KeyCode.Keypad6;
                case KEY_SHA: return KeyCode.Hash;
                case KEY_MENU: return KeyCode.Menu;
                default: return KeyCode.None;
            }
        }

        // The keyboard key went down this frame, and no clearKeyBuffer came after it.
        private bool keyboardDown(KeyCode k)
        {
            return Input.GetKeyDown(k) && clearFrame_ != Time.frameCount;
        }

        /// <summary>True on the frame the key goes down.</summary>
        public bool checkKeyPulse(int key)
        {
            return keyboardDown(keyCode(key)) || softPulse(key);
        }

        private bool softPulse(int key)
        {
            if (pressed_.Remove(key))
            {
                pulseFrame_[key] = Time.frameCount;
            }
            int frame;
            return pulseFrame_.TryGetValue(key, out frame) && frame == Time.frameCount;
        }

        /// <summary>True on the frame the key goes down, then at the repeat rate while held.</summary>
        public bool checkKeyRepeat(int key)
        {
            KeyCode k = keyCode(key);
            if (keyboardDown(k) || softPulse(key))
            {
                downFrame_[key] = Time.frameCount;
                return true;
            }
            int down;
            if (!(Input.GetKey(k) || held_.Contains(key)) || !downFrame_.TryGetValue(key, out down))
            {
                return false;
            }
            int held = Time.frameCount - down;
            return held >= REPEAT_DELAY && (held - REPEAT_DELAY) % REPEAT_STEP == 0;
        }

        /// <summary>
        /// Opens the phone's text box on text. There is no text input here, so the text is shown
        /// in the log and left as it was.
        /// </summary>
        public void imeOnBlock(string text, int mode, int type)
        {
            Debug.Log(text);
        }

        /// <summary>Presses key from outside the keyboard; it stays held until keyUp.</summary>
        public void keyDown(int key)
        {
            if (held_.Add(key))
            {
                pressed_.Add(key);
            }
        }

        public void keyUp(int key)
        {
            if (held_.Remove(key))
            {
                release(key);
            }
        }

        /// <summary>Presses and releases key from outside the keyboard: one press for checkKeyPulse.</summary>
        public void keyClick(int key)
        {
            pressed_.Add(key);
            release(key);
        }

        /// <summary>True while the key is held now, on the keyboard or by keyDown.</summary>
        public bool getKeyA(int key)
        {
            return Input.GetKey(keyCode(key)) || held_.Contains(key);
        }

        /// <summary>True if the key was held when the key state was last decided (decideKeyState).</summary>
        public bool checkKeyState(int key)
        {
            return state_.Contains(key);
        }

        /// <summary>Decides the key state checkKeyState reads: the keys held now.</summary>
        public void decideKeyState()
        {
            state_.Clear();
            foreach (int key in held_)
            {
                state_.Add(key);
            }
            for (int i = 0; i < KEYS.Length; i++)
            {
                if (Input.GetKey(keyCode(KEYS[i])))
                {
                    state_.Add(KEYS[i]);
                }
            }
        }

        /// <summary>
        /// Forgets all key input so far: held and pressed keys, presses seen this frame, repeats and
        /// the decided state. Keyboard keys pressed this frame are not seen; a held one counts again
        /// once pressed anew.
        /// </summary>
        public void clearKeyBuffer()
        {
            held_.Clear();
            pressed_.Clear();
            pulseFrame_.Clear();
            downFrame_.Clear();
            state_.Clear();
            released_.Clear();
            releaseFrame_.Clear();
            clearFrame_ = Time.frameCount;
        }

        /// <summary>The label of one soft key: Frame.SOFT_KEY_1 (left) or Frame.SOFT_KEY_2 (right).</summary>
        public void setSoftLabel(int key, string label)
        {
            if (key == Frame.SOFT_KEY_1)
            {
                softLabelL_ = label;
            }
            else
            {
                softLabelR_ = label;
            }
        }

        /// <summary>The labels of the left (KEY_SOFT_1) and right (KEY_SOFT_2) soft keys; null for none.</summary>
        public void setSoftLabel(string left, string right)
        {
            softLabelL_ = left;
            softLabelR_ = right;
        }

        /// <summary>The left label, or null before one is set.</summary>
        public string getSoftLabelL()
        {
            return softLabelL_;
        }

        public string getSoftLabelR()
        {
            return softLabelR_;
        }

        /// <summary>Soft labels are read by the frame when it draws; nothing is held back here.</summary>
        public void updateSoftLabel()
        {
        }

        public void setSurfaceManager(SurfaceManagerBase surfaceManager)
        {
            surfaceManager_ = surfaceManager;
        }

        /// <summary>The surface manager set by setSurfaceManager, or null.</summary>
        public SurfaceManagerBase getSurfaceManager()
        {
            return surfaceManager_;
        }

        /// <summary>Width of the canvas in screen pixels.</summary>
        public int getWidth2()
        {
            return Screen.width;
        }

        public int getHeight2()
        {
            return Screen.height;
        }

        /// <summary>The Graphics that draws the frame (a component of its own object), made on first use.</summary>
        public Graphics getGraphics()
        {
            if (graphics_ == null)
            {
                GameObject go = new GameObject("Graphics");
                graphics_ = go.AddComponent<Graphics>();
            }
            return graphics_;
        }

        /// <summary>Starts drawing the frame: locks and returns the frame's Graphics.</summary>
        public Graphics beginPaint()
        {
            Graphics g = getGraphics();
            g.Lock();
            return g;
        }

        /// <summary>Gives g the system's drawing settings: the default font at g's scale.</summary>
        public void initSystemGraphics(Graphics g)
        {
            g.setFont(new Font());
        }

        /// <summary>Ends the paint begun by beginPaint: unlocks the frame's Graphics, whose records are drawn in its OnGUI.</summary>
        public void endPaint()
        {
            getGraphics().unlock(false);
        }

        /// <summary>Keeps the screen lit (on). The engine stand-in has no screen timeout, so there is nothing to do.</summary>
        public static void backLight(bool on)
        {
        }

        /// <summary>Opens url in the browser.</summary>
        public static void openBrowser(string url)
        {
            Application.OpenURL(url);
        }
    }
}

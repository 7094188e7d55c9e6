namespace mySystem.ui
{
    // The phone's screen frame: the ids of its two soft keys, as MyCanvas.setSoftLabel(key, label) takes them.
    public class Frame
    {
        /// <summary>The left soft key.</summary>
        public const int SOFT_KEY_1 = 0;
        /// <summary>The right soft key.</summary>
        public const int SOFT_KEY_2 = 1;
    }
}

namespace mySystem.ui
{
    // Modal message box (DoJa-style constants). This build has no modal window that can block a
    // frame, so show() writes the box to the log and answers at once: questions get BUTTON_NO,
    // the safe answer, and messages BUTTON_OK.
    public class Dialog
    {
        public const int DIALOG_INFO = 0;
        public const int DIALOG_ERROR = 2;
        public const int DIALOG_YESNO = 3;
        public const int DIALOG_YESNOCANCEL = 4;

        public const int BUTTON_OK = 1;
        public const int BUTTON_CANCEL = 2;
        public const int BUTTON_YES = 4;
        public const int BUTTON_NO = 8;

        private int type_;
        private string title_;
        private string text_ = string.Empty;

        public Dialog(int type, string title)
        {
            type_ = type;
            title_ = title;
        }

        public void setText(string text)
        {
            text_ = text;
        }

        public int show()
        {
            UnityEngine.Debug.Log("[" + title_ + "] " + text_);
            if (type_ == DIALOG_YESNO || type_ == DIALOG_YESNOCANCEL)
            {
                return BUTTON_NO;
            }
            return BUTTON_OK;
        }
    }
}

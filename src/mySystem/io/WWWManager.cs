namespace mySystem.io
{
	// Communication manager singleton. SpForm fetches it before each transfer; the transfers
	// themselves go through Http.
	public class WWWManager
	{
		private static WWWManager instance_;

		public static WWWManager getInstance()
		{
			if (instance_ == null)
			{
				instance_ = new WWWManager();
			}
			return instance_;
		}
	}
}

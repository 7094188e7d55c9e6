namespace form
{
	// The park's form manager: the framework's manager as a singleton.
	public class FormManager : bririlin.unity.form.FormManager
	{
		private static FormManager instance_;

		public static FormManager getInstance()
		{
			if (instance_ == null)
			{
				instance_ = new FormManager();
			}
			return instance_;
		}
	}
}

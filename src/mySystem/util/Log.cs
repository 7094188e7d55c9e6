namespace mySystem.util
{
	// The framework's log: lines go to the engine's log.
	public class Log
	{
		public static void println(object message)
		{
			UnityEngine.Debug.Log(message);
		}
	}
}

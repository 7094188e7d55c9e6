/*
 * Holds global switches and server URLs as static fields. The URLs are built once, while the class
 * initialises, from SERVER and APPLI_TYPE in textual order, so later changes to either leave them
 * as they were.
 */
using System;

namespace mySystem.common
{
	// Build switches and server addresses.
	// The game server's address comes from the GAME_SERVER_URL setting (this machine by default).
	public class Config
	{
		public static bool DEBUG = false;
		public static bool DEBUG_CMD = false;
		public static bool DEBUG_SCREENSHOT = false;
		public static bool SHOW_DEBUG = false;
		public static bool PRINT = true;
		public static bool PTW = false;
		public static bool TEST_ADMOB = false;
		public static bool ADMOB_ENABLE = true;
		public static bool TRIAL_VERSION = false;
		public static bool COUNT_ENABLE = false;

		public const int APPLITYPE_DOCOMO = 0;
		public const int APPLITYPE_ANDROID = 1;
		/// <summary>
		/// Must stay above the URLs, which read it while initialising; below them it would still be
		/// 0.
		/// </summary>
		public static int APPLI_TYPE = APPLITYPE_ANDROID;
		public static string PID = "catjump";

		public static string SERVER = Environment.GetEnvironmentVariable("GAME_SERVER_URL") ?? "http://127.0.0.1:8642";
		/// <summary>
		/// With APPLI_TYPE at APPLITYPE_ANDROID each of these queries ends in app=1; URL_SITE and
		/// URL_TERMSOFUSE carry no app type.
		/// </summary>
		public static string URL_SP = SERVER + "/sp?app=" + APPLI_TYPE;
		public static string URL_VERSIONUP = SERVER + "/versionup?app=" + APPLI_TYPE;
		public static string URL_MAINTENANCE = SERVER + "/maintenance?app=" + APPLI_TYPE;
		public static string URL_RANK = SERVER + "/rank?app=" + APPLI_TYPE;
		public static string URL_SITE = SERVER + "/site/";
		public static string URL_TERMSOFUSE = SERVER + "/site/terms";

		// Draw counters of the frame, kept when COUNT_ENABLE is on.
		public static int checkCount_;
		public static int drawImageCount_;
		public static int drawStringCount_;
		public static int drawShapeCount_;
		public static long drawImageArea_;
		public static long drawSourceImageArea_;
	}
}

// Part of the Unity engine stand-in: UnityEngine.SystemInfo and QualitySettings.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	// The device the game runs on: the stand-in, which is no particular phone.
	public static class SystemInfo
	{
		public static string deviceModel { get { return "stand-in"; } }

		public static string processorType { get { return "stand-in"; } }
	}

	public static class QualitySettings
	{
		// Vertical blanks to wait per frame (0: none). The host's frame loop does not wait either way.
		public static int vSyncCount { get; set; } = 1;
	}
}

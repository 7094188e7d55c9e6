/*
 * Shared game constants. These are the 480x800 reference viewport and a mutable current viewport,
 * gravity, and time-unit sizes. They also hold scene indices and season and time-of-day indices.
 * The indices match the order of the SeasonName and ZoneName display arrays.
 */
using UnityEngine;

public class GameEnv
{
	public const float VIEW_PORT_WIDTH = 480f;		// ゲーム画面の幅
	public const float VIEW_PORT_HEIGHT = 800f;		// ゲーム画面の高さ
	
	public static float CURRENT_VIEW_PORT_WIDTH = 480f;		// 現在のゲーム画面の幅
	public static float CURRENT_VIEW_PORT_HEIGHT = 800f;	// 現在のゲーム画面の高さ
	
	public const float G = 9.8f;
	
	public static string[] SeasonName = new string[]
	{
		"春",
		"夏",
		"秋",
		"冬",
	};
	
	public static string[] ZoneName = new string[]
	{
		"明方",
		"朝",
		"昼",
		"夕方",
		"夜",
		"深夜",
	};
	
	/// <summary>
	/// 10,000,000 units of 100 ns make one second, the same unit as .NET DateTime and TimeSpan
	/// ticks.
	/// </summary>
	public const int NANO_SEC = 10 * 1000 * 1000;		// 1秒(100ナノ秒単位)
	/// <summary>
	/// 86,400 seconds.
	/// </summary>
	public const int DAY_SEC = 60 * 60 * 24;		// 1日の秒
	public const int HOUR_SEC = 60 * 60;		// 1時間の秒

	public const int SCENE_TITLE = 0;
	public const int SCENE_MAIN_GAME = 1;
	public const int SCENE_SHOP = 2;
	public const int SCENE_COLLECT = 3;

	public const int SEASON_SPRING = 0;
	public const int SEASON_SUMMER = 1;
	public const int SEASON_AUTUMN = 2;
	public const int SEASON_WINTER = 3;

	public const int ZONE_DAWN = 0;
	public const int ZONE_MORNING = 1;
	public const int ZONE_NOOON = 2;
	public const int ZONE_DUSK = 3;
	public const int ZONE_NIGHT = 4;
	public const int ZONE_MIDNIGHT = 5;
	
	
}

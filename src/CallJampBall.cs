using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The dots that show where the player's cat will fly while it is being pulled. The game scene
/// makes them once; CalJamp places them.
/// </summary>
public class CallJampBall {
	private const int BALL_MAX = 12;		// 点の数

	public static List<GameObject> callJampBallList_;

	/// <summary>
	/// Makes BALL_MAX hidden dots from the route guide dot prefab.
	/// </summary>
	public static void createCallJampBallList()
	{
		callJampBallList_ = new List<GameObject>();
		for(int i = 0 ; i < BALL_MAX ; i++)
		{
			GameObject o = (GameObject)Object.Instantiate(Resources.Load("Prefabs/game/Route_guideLinePos"));
			o.renderer.enabled = false;
			callJampBallList_.Add(o);
		}
	}
}

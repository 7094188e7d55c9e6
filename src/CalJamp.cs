using UnityEngine;

/// <summary>
/// Works out the flight of a jump and puts the CallJampBall dots on it.
/// </summary>
public class CalJamp {
	private const float BALL_TIME = 0.08f;	// 点と点の間の時間（秒）

	/// <summary>
	/// Called once the player's cat exists: no jump is being aimed yet, so the dots are hidden.
	/// </summary>
	public static void startCalJump()
	{
		hide();
	}

	/// <summary>
	/// Places the dots on the flight from pos at velocity v under gravity times gravityScale, one
	/// every BALL_TIME seconds.
	/// </summary>
	public static void setJumpLine(Vector3 pos, Vector2 v, float gravityScale)
	{
		if(CallJampBall.callJampBallList_ == null)
		{
			return;
		}
		Vector2 g = Physics2D.gravity * gravityScale;
		for(int i = 0 ; i < CallJampBall.callJampBallList_.Count ; i++)
		{
			float t = BALL_TIME * (i + 1);
			GameObject o = CallJampBall.callJampBallList_[i];
			o.transform.position = new Vector3(pos.x + v.x * t + g.x * t * t / 2, pos.y + v.y * t + g.y * t * t / 2, pos.z - 0.1f);
			o.renderer.enabled = true;
		}
	}

	public static void hide()
	{
		if(CallJampBall.callJampBallList_ == null)
		{
			return;
		}
		for(int i = 0 ; i < CallJampBall.callJampBallList_.Count ; i++)
		{
			if(CallJampBall.callJampBallList_[i] != null)
			{
				CallJampBall.callJampBallList_[i].renderer.enabled = false;
			}
		}
	}
}

/*
 * Side wall component, built from one of two prefabs by _Instantiate. When a body first collides
 * with it, the wall reverses that body's horizontal velocity and keeps its vertical velocity.
 */
using System;
using UnityEngine;

//------------------------------------------------------
/// <summary>
/// 横壁のクラス
/// </summary>
//------------------------------------------------------
public class WallYoko : MonoBehaviour
{
	//-------------------------------------------------------------
	/// <summary>
	/// 壁のID
	/// </summary>
	//-------------------------------------------------------------
	public const int WALLYOKOID_LEFT = 0;
	public const int WALLYOKOID_RIGHT = 1;
	
	
	//-------------------------------------------------------------
	/// <summary>
	///  initialize.
	/// </summary>
	//-------------------------------------------------------------
	void Start()
	{
	}
	
	
	//-------------------------------------------------------------
	/// <summary>
	///  update.
	/// </summary>
	//-------------------------------------------------------------
	void Update()
	{
	}

	
	//-------------------------------------------------------------
	/// <summary>
	///  インスタンス化
	/// </summary>
	//-------------------------------------------------------------
	public static WallYoko _Instantiate( int wallYokoId ){

		// プレハブの読み込み
		string path = (wallYokoId==WALLYOKOID_LEFT? "Prefabs/game/wall_yokoL": "Prefabs/game/wall_yokoR");
		// Any id other than WALLYOKOID_LEFT loads the right wall prefab. The prefab must carry a
		// WallYoko component, because the result is cast and init is called on it.
		GameObject obj = (GameObject)UnityEngine.Object.Instantiate( Resources.Load( path ) );
		
		// インスタンスの取得
		WallYoko wall = (WallYoko)obj.GetComponent( "WallYoko" );
		wall.init();
		
		return wall;
	}
	
	//-------------------------------------------------------------
	/// <summary>
	///  initialize.
	/// </summary>
	//-------------------------------------------------------------
	public void init(){
	}

	
	//-------------------------------------------------------------
	/// <summary>
	/// Raises the collision stay2d event.
	/// </summary>
	/// <param name="collision">Collision.</param>
	//-------------------------------------------------------------
	void OnCollisionStay2D( Collision2D collision ){
	}
	
	
	
	//-------------------------------------------------------------
	/// <summary>
	/// Raises the collision enter2d event.
	/// </summary>
	/// <param name="collision">Collision.</param>
	//-------------------------------------------------------------
	void OnCollisionEnter2D( Collision2D collision ){
		
		// 横方向の速度を反射させる
		Vector2 velocity = collision.gameObject.rigidbody2D.velocity;
		// Only the start of a collision flips x; OnCollisionStay2D does nothing, so a body
		// touching the wall across frames is not flipped again. The other object must have a
		// Rigidbody2D. Example: a velocity of (3, -2) becomes (-3, -2).
		collision.gameObject.rigidbody2D.velocity = new Vector2( -velocity.x, velocity.y );
	}
}

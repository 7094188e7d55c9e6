using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One stage segment; its side walls are measured from its own centre by gameWidth_.
/// </summary>
public class StageParts : MonoBehaviour
{
		//------------------------------------------
		//パーツ番号
		public int stagePartsNumber_;

		//------------------------------------------
		//バナー画面の大きさ
		public const float DEFAULT_GAMEWIDTH = 3.2f;
		//描画対象のサイズ
		public float gameWidth_;

		//------------------------------------------
		
	
		// Use this for initialization
		void Start ()
		{
		
		}
	
		// Update is called once per frame
		void Update ()
		{
			
		}
		
		//コンストラクタ
		public static StageParts _Instantiate(){
			GameObject target = (GameObject)MonoBehaviour.Instantiate(Resources.Load("Prefabs/game/StageParts"));
			StageParts comp = (StageParts)target.GetComponent("StageParts");
			comp.init();	//初期化)
			return comp;
		}

		public void init(){
		
		}

		//削除
		public void delete(){
			//配列から排除
			StagePartsManager.getInstance().stagePartsList_.Remove(this);
			
			MonoBehaviour.Destroy(this.gameObject);
		}
		
		//左端
		public float getLeftWallX(){
			return (- gameWidth_ / 2.0f);
		}
			
		//右端
		public float getRightWallX(){
			// The right wall sits at half the width, mirroring the left wall.
			return (gameWidth_ / 2.0f);
		}
}

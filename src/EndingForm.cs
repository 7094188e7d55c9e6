/*
 * Ending screen. Start stops both BGM tracks, plays the ending sound from the start on
 * audio_source[2] and opens an advice window. Update moves to the stage screen when the sound
 * ends, after 1320 frames, or on a click after 300 frames.
 */
using UnityEngine;
using System.Collections.Generic;

//
// エンディング画面フォーム
//
public class EndingForm : MyFormBase2 {
	
	public AppData2 apdat_;

	private List<GameObject>	objList_;

	private AudioSource ending_se_;

	private int frame_;

    private static EndingForm instance_;

    public static EndingForm getInstance(){
		if(instance_ == null) {
			instance_ = (EndingForm)GameObject.Find("EndingForm").GetComponent("EndingForm");
		}
		return instance_;
	}

	
	void Start () {
		setFormId( FORMID_ENDING );

		apdat_ = AppData2.getInstance();
		apdat_.chExistSoundManager();

		apdat_.push_touchForm( this );

		objList_ = new List<GameObject>();

		createLayout();

		SingletonMonoBehaviour<SoundManager2>.Instance.StopBGM();
		SingletonMonoBehaviour<SoundManager2>.Instance.StopBGM2();
		ending_se_ = SingletonMonoBehaviour<SoundManager2>.Instance.audio_source[ 2 ];
		ending_se_.clip = apdat_.resSound_.sound[ SoundManager2.SE_ENDING ];
		ending_se_.time = 0;
		ending_se_.Play();

		// ints[37] picks the advice. If that entry lacks ADVICE_MARK, the first entry that has the
		// mark is used; if none has it, the original entry stays.
		AdviceData adviceData = apdat_.adviceData_[ apdat_.save_.ints[37] ];

		if( !BitUtil2.check( adviceData.flag_, AppData2.ADVICE_MARK ) ){
			// 表示されていない既読だった

			// 別の表示されていない既読が見つかるまで、アドバイスIDを探す
			for( int i = 0; i < apdat_.adviceData_.GetLength( 0 ); i++ ){
				if( BitUtil2.check( apdat_.adviceData_[ i ].flag_, AppData2.ADVICE_MARK ) ){
					adviceData = apdat_.adviceData_[ i ];
					break;
				}
			}
		}

		
		SubForm2 SubForm2 = SubForm2._Instantiate( SubForm2.WINID_ADVICE );
		SubForm2.adviceData_ = adviceData;
		SubForm2.createWindow();
		SubForm2.push( SubForm2.gameObject, gameObject );
		

	}
	
	void Update () {
		frame_++;

		bool move = false;
		// Stopped playback and a play time that reaches the clip length both count as finished.
		if( ending_se_ != null && ending_se_.clip != null && ( !ending_se_.isPlaying || ending_se_.time >= ending_se_.clip.length ) ){
			move = true;
		}

		if( frame_ >= 20*66 ){		// 22秒
			move = true;
		}

		if( frame_ >= 5*60 && Input.GetMouseButtonDown(0) ){
			move = true;
		}

		// The sound effect is stopped together with the scene move.
		if( move ){
			apdat_.moveScene( AppData2.FORMID_STAGE );
			SingletonMonoBehaviour<SoundManager2>.Instance.StopSE();
		}

	}


	public void createLayout(){

		Vector3 leftTopPos = apdat_.getLeftTopPos();

		float z = 0;

		float ox = leftTopPos.x;
		float oy = leftTopPos.y;

		float x=0,y=0, x2 = 0, y2 = 0;

		float offset_y = 0.1f;

	}
}

/*
 * Plays music and sound effects through three AudioSources on one object. Slot 0 plays regular
 * music, slot 1 plays music that AppData2.isRainSound flags, and slot 2 plays effects and jingles.
 * Volumes are kept in static fields so that setJingle, which is static, can mute and later restore
 * the main music while a jingle plays. Clips come from AppData2.getInstance().resSound_.sound by
 * sound id. Awake fills the three slots, Start applies the starting volumes, and Update restores
 * the music once the current jingle ends.
 */
using UnityEngine;

public class SoundManager2 : SingletonMonoBehaviour<SoundManager2>
{
		//サウンドソース
		public UnityEngine.AudioSource[] audio_source = new UnityEngine.AudioSource[3];
		//サウンドオフスイッチ
		private bool isStopSoundBGM = true;
		private bool isStopSoundSE = true;
		//音量
		public static float bgm_vol;
		/// <summary>
		/// These volume values are static, so they outlive any single instance; setJingle and
		/// PlayBGM read them.
		/// </summary>
		public static float bgm2_vol;
		public static float se_vol;
		public const int BGM_AUDIO = 0;
		public const int BGM2_AUDIO = 1;
		public const int SE_AUDIO= 2;
		//サウンドID (AppData2.resSound_.sound の添字)
		public const int BGM_TITLE = 0;
		/// <summary>
		/// Shares its sound id with BGM_TITLE.
		/// </summary>
		public const int BGM_TUTORIAL = BGM_TITLE;
		public const int BGM_SHOP = 2;
		public const int SE_DECIDE = 56;
		public const int SE_DECIDE_01 = 57;
		public const int SE_ENDING = 82;
		//BGMの初期音量
		public const float VOL_INIT_BGM=0.5f;
		public const float VOL_INIT_BGM2 = 0.07f;
		//SEの初期音量
		public const float VOL_INIT_SE=0.5f;
		//演出による強制ミュートを行う
		private static AudioSource jingle_;    // ジングル制御中はBGMをミュートするため、ここでジングルを再生しているか覚えておく

		//今再生してるBGMタグ
		private int m_bgm = -1;
  
		// 開始前(Canvasの描画がカメラに追加される前)に処理を行う
		void Awake()
		{
				//起動前に二重起動判定を行う
				//二重起動なら、自分のオブジェクトをここで破壊して、以降の処理をすべてスキップ
				if( this.DuplicateCheck() ) return;

	  			//AudioSourceを取得
				AudioSource[] audio = GetComponents<AudioSource>();

				//AudioSourceを取得してなければ追加する
				if(audio.Length == 0){
					// Missing slots are filled by adding AudioSources, and existing ones are
					// reused in component order; with four or more sources, only the first three
					// are used.
					audio_source[BGM_AUDIO] = gameObject.AddComponent<AudioSource>();
					audio_source[BGM2_AUDIO] = gameObject.AddComponent<AudioSource>();
					audio_source[SE_AUDIO] = gameObject.AddComponent<AudioSource>();

				}else if(audio.Length == 1){
					audio_source[BGM_AUDIO] = audio[0];
					audio_source[BGM2_AUDIO] = gameObject.AddComponent<AudioSource>();
					audio_source[SE_AUDIO] = gameObject.AddComponent<AudioSource>();

				}else if(audio.Length == 2){
					audio_source[BGM_AUDIO] = audio[0];
					audio_source[BGM2_AUDIO] = audio[1];
					audio_source[SE_AUDIO] = gameObject.AddComponent<AudioSource>();
				}else{
					audio_source[BGM_AUDIO] = audio[0];
					audio_source[BGM2_AUDIO] = audio[1];
					audio_source[SE_AUDIO] = audio[2];
				}
				
				//BGM1,2はループ再生有効に
				audio_source[BGM_AUDIO].loop = true;
				audio_source[BGM2_AUDIO].loop = true;
				//SEはループさせない
				audio_source[SE_AUDIO].loop = false;
		}
		
		//シーン読み込んだタイミング

		void Start()
		{
				//読み込んだ時に音量調整を行う
				SetBGMVolume(VOL_INIT_BGM);
				SetBGM2Volume(VOL_INIT_BGM2);
				SetSEVolume(VOL_INIT_SE);
		}  

		void Update()
		{  
				// ジングルの再生が終わったらBGMの音量を戻す
				if ( jingle_ != null && jingle_.clip != null && ( !jingle_.isPlaying || jingle_.time >= jingle_.clip.length ) ) {
						// A jingle counts as finished when it stops playing or its time reaches
						// the clip length. Passing null clears it and reapplies the saved BGM
						// volume.
						setJingle( null, null );
				}  
		}
		
		// mvp:BGMの音量取得
		public float GetBGMVolume()
		{
				return bgm_vol;
		}
		// mvp:BGMの音量設定
		public void SetBGMVolume(float val)
		{
				// Does nothing before Awake has filled the slot, and bgm_vol is not updated in
				// that case either.
				if(audio_source == null || audio_source[BGM_AUDIO]==null) return ;				
				bgm_vol=val;
				audio_source[BGM_AUDIO].volume=bgm_vol;  
		}

		// mvp:BGM2の音量設定
		public void SetBGM2Volume(float val)
		{
				if(audio_source == null || audio_source[BGM2_AUDIO]==null) return ;				
				bgm2_vol=val;
				audio_source[BGM2_AUDIO].volume=bgm2_vol;  
		}
		
		//BGMの再生
		public void PlayBGM(int bgm_def)
		{
				//サウンド
				//0はそのまま、1は降水のみ音有り
				int audioIndex = (AppData2.isRainSound(bgm_def)) ? 1 : 0;

				Debug.Log("SoundManager2.cs PlayBGM() ch1 audio_source"+ ((audio_source==null)?"==null":"!=null"));
				Debug.Log("SoundManager2.cs PlayBGM() ch2 audio_source[audioIndex]"+ ((audio_source[audioIndex]==null)?"==null":"!=null"));

				//BGM未読み込まれてたらスルー
				if(audio_source == null || audio_source[audioIndex] == null )
						return;
				//前回プレイ時に0，1で保存された時の対応用
				if(AppData2.getInstance().save_.ints[ SaveData2.SAVES_BGM_VOLUME ] == 1
				   && bgm_vol==0){
						// A saved BGM setting of 1 together with a current volume of 0 restores
						// that channel's starting volume before playing.
						SetBGMVolume(VOL_INIT_BGM);
				}
				if(AppData2.getInstance().save_.ints[ SaveData2.SAVES_BGM_VOLUME ] == 1
				   && bgm2_vol==0){
						SetBGM2Volume(VOL_INIT_BGM2);
				}		
				// Restarts only for a different id or a stopped source, so repeated calls with the
				// playing id keep it going. m_bgm is one value shared by both music channels.
				if(m_bgm != bgm_def || !audio_source[ audioIndex].isPlaying ){
						stopSound( audio_source[audioIndex]);
						audio_source[audioIndex].clip = AppData2.getInstance().resSound_.sound[bgm_def];
						audio_source[audioIndex].Play();
						m_bgm = bgm_def;
				}
		}
		
		//BGMの停止
		public void StopBGM()
		{
				stopSound( audio_source[BGM_AUDIO]);
		}
		
		//BGM2の停止
		public void StopBGM2()
		{
				stopSound( audio_source[BGM2_AUDIO]);
		}
	
		//BGM全部の再開
		public void ResumeBGM(){
				// Each music source is restarted with Play only when it is not already playing.
				if(!audio_source[BGM_AUDIO].isPlaying ){
						//現在のバージョンのUnityAPIでは、停止したSEのリスタートはPlayで行う
						audio_source[BGM_AUDIO].Play();
				}
				if(!audio_source[BGM2_AUDIO].isPlaying ){
						audio_source[BGM2_AUDIO].Play();
				}
		}
				
		// mvp:SEの音量取得
		public float GetSEVolume()
		{
				return se_vol;
		}
		// mvp:SEの音量設定
		public void SetSEVolume(float val)
		{
				if(audio_source == null || audio_source[SE_AUDIO]==null) return ;				
				se_vol=val;
				audio_source[SE_AUDIO].volume=se_vol; 
		}
		
		//SEの再生
		public void PlaySE(int se_def)
		{
				// A volume of 0 or below skips the effect entirely.
				if(se_vol>0)
						audio_source[SE_AUDIO].PlayOneShot(AppData2.getInstance().resSound_.sound[se_def]);
		}
		
		//SEの停止
		public void StopSE()
		{
				stopSound( audio_source[SE_AUDIO]);
		}
		
		//ジングルの再生
		public void PlaySE_JINGLE(int se_def){
				// The jingle plays on the effect source with Play, replacing that source's clip,
				// after setJingle has zeroed the main music volume.
				setJingle(audio_source[SE_AUDIO] , AppData2.getInstance().resSound_.sound[se_def]);
				audio_source[SE_AUDIO].Play();
		}
		
		//ジングルのでBGMの音量切り替え
		public static void setJingle (AudioSource sound , AudioClip audioClip)
		{
				if (jingle_ != null) {
						// Any earlier jingle is stopped first.
						SoundManager2.Instance.stopSound (jingle_);
				}	
				jingle_ = sound;
				if (jingle_ != null) {
					jingle_.clip=audioClip;
					jingle_.time = 0f;
				}
			
				SoundManager2 soundManager = SoundManager2.Instance;
				if (jingle_ == null) {
					Debug.Log("SoundManager2.cs setJingle() jingle == null");
					soundManager.SetBGMVolume(bgm_vol);
				} else {
					Debug.Log("SoundManager2.cs setJingle() jingle != null");
					// SetBGMVolume(0) overwrites bgm_vol, so the saved value is put back;
					// setJingle(null, null) later reapplies it.
					float vol = bgm_vol;
					soundManager.SetBGMVolume(0f);
					bgm_vol = vol;
				}
		}
		
		//サウンドストップ
		public void stopSound(AudioSource audioSouce){						
				try{
						// A UnityException from Stop is caught and ignored.
						audioSouce.Stop();												
				}catch(UnityException e){
						//何もしない
				}
		}
		  
}

using mySystem.ui;
using UnityEngine;

namespace mySystem.resource
{
	// BGM and sound effects by id: an id indexes the file list given at creation (a file is a
	// Resources/Sounds clip, see SoundMP3). One engine object holds an AudioSource for each kind,
	// so one BGM and one SE play at a time.
	public class SoundManager
	{
		public const int SOUND_BGM = 0;
		public const int SOUND_SE = 1;

		private AudioClip[] clips_;
		private AudioSource[] sources_ = new AudioSource[2];
		// The id last played of each kind, for replay; -1 before any.
		private int[] lastId_ = { -1, -1 };
		private bool[] lastLoop_ = new bool[2];

		public SoundManager(string[] files)
		{
			clips_ = new AudioClip[files.Length];
			for (int i = 0; i < clips_.Length; i++)
			{
				clips_[i] = new SoundMP3(files[i]).getSound() as AudioClip;
			}
			GameObject go = new GameObject("SoundManager");
			Object.DontDestroyOnLoad(go);
			sources_[SOUND_BGM] = go.AddComponent<AudioSource>();
			sources_[SOUND_SE] = go.AddComponent<AudioSource>();
		}

		/// <summary>Volume 0-100 for a settings step 0-5.</summary>
		public static int toVol(int step)
		{
			return step * 20;
		}

		/// <summary>Volume 0-100 of SOUND_BGM or SOUND_SE; it holds for what plays later too.</summary>
		public void setVol(int type, int vol)
		{
			sources_[type].volume = vol / 100f;
		}

		/// <summary>Starts BGM id, looped or once; asking for the BGM already playing changes nothing.</summary>
		public void playBgm(int id, bool loop)
		{
			AudioSource src = sources_[SOUND_BGM];
			if (lastId_[SOUND_BGM] == id && src.isPlaying)
			{
				return;
			}
			play(SOUND_BGM, id, loop);
		}

		public void stopBgm()
		{
			sources_[SOUND_BGM].Stop();
		}

		public void playSe(int id)
		{
			playSe(id, false);
		}

		/// <summary>Starts effect id, looped or once, cutting the effect playing.</summary>
		public void playSe(int id, bool loop)
		{
			play(SOUND_SE, id, loop);
		}

		/// <summary>Plays again the last sound of SOUND_BGM or SOUND_SE, unless it is still playing.</summary>
		public void replay(int type)
		{
			if (lastId_[type] < 0 || sources_[type].isPlaying)
			{
				return;
			}
			play(type, lastId_[type], lastLoop_[type]);
		}

		private void play(int type, int id, bool loop)
		{
			AudioSource src = sources_[type];
			lastId_[type] = id;
			lastLoop_[type] = loop;
			src.Stop();
			src.clip = clips_[id];
			src.loop = loop;
			src.Play();
		}
	}
}

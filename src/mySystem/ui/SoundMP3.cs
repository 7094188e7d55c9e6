/*
 * Loads an AudioClip from Resources under Sounds/ when given a file name.
 */
using mySystem.io;
using UnityEngine;

namespace mySystem.ui
{
    public class SoundMP3 : MediaResource, MediaSound
    {
        public SoundMP3()
        {
        }

        public SoundMP3(string file)
        {
            // Example: " bgm.mp3" becomes "Sounds/bgm".
            audio_ = Resources.Load<AudioClip>("Sounds/" + file.Replace(".mp3", System.String.Empty).Trim());         // 読み込む
        }

        private AudioClip audio_;

        public void use()
        {
        }

        public void unuse()
        {
        }

        /// <summary>
        /// Returns null if no clip was loaded.
        /// </summary>
        public object getSound()
        {
            return audio_;
        }
    }
}

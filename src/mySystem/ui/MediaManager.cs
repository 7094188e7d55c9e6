/*
 * Factory methods for media objects.
 */
using mySystem.io;
using mySystem.util;
using UnityEngine;

namespace mySystem.ui
{
    class MediaManager
    {
        /// <summary>
        /// location is not used; the returned object has no source, so its getImage returns null.
        /// </summary>
        public static MediaImage getImage(string location)
        {
            return new MediaImageImpl();
        }

        public static MediaImage getImage(InputStream input)
        {
            return new MediaImageImpl(input);
        }

        public static MediaImage getImage(byte[] data)
        {
            return new MediaImageImpl(data);
        }

        public static MediaSound getSound(string location)
        {
            return new SoundMP3(location);
        }

        public static MediaSound getSound(InputStream input)
        {
            // The stream is not used; the sound has no clip.
            return new SoundMP3();
        }
    }
}

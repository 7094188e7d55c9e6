/*
 * Supplies an Image from either a stream or a byte array, decoding a new one on every getImage
 * call.
 */
using mySystem.io;
using mySystem.util;
using UnityEngine;

namespace mySystem.ui
{
    public class MediaImageImpl : MediaImage, MediaResource
    {

        public MediaImageImpl()
        {
        }

        public MediaImageImpl(InputStream input)
        {
            input_ = input;
        }

        public MediaImageImpl(byte[] data)
        {
            data_ = data;
        }

        private InputStream input_;

        private byte[] data_;

        public void use()
        {
        }

        public void unuse()
        {
        }

        /// <summary>
        /// The stream takes priority over the bytes; with neither set, the result is null.
        /// </summary>
        public Image getImage()
        {
            if (input_ != null)
            {
                return Image.load(input_);
            }
            else if (data_ != null)
            {
                return Image.load(data_);
            }
            return null;
        }
    }
}

/*
 * Wraps a Unity Texture2D decoded from encoded image bytes, caching its width and height at load.
 * Each load makes a new point-filtered, clamped texture; unuse destroys it, and dispose also
 * zeroes the size.
 */
using System;
using mySystem.common;
using mySystem.io;
using mySystem.util;
using UnityEngine;

namespace mySystem.ui
{
    public class Image
    {

        /// <summary>
        /// The returned Image has no texture, so drawScaledImage throws if it is drawn.
        /// </summary>
        public static Image createImage(int w, int h)
        {
            return new Image();
        }

        private Texture2D image_;

        private int witdh_;

        private int height_;

        protected string name_ = String.Empty;

        public object getImage()
        {
            return image_;
        }

        public static Image load(InputStream input)
        {
            return load(input, false);
        }

        public static Image load(byte[] data)
        {
            return load(data, false);
        }

        public static Image load(InputStream input, bool rgb)
        {
            // Reads the whole underlying stream from its start, sized by its total length.
            input.reader_.BaseStream.Position = 0;
            byte[] data = new byte[input.reader_.BaseStream.Length];
            input.read(data);
            return load(data);
        }

        /// <summary>
        /// LoadImage resizes the 1×1 texture to the decoded image, so the width and height are read
        /// only after it.
        /// </summary>
        public static Image load(byte[] data, bool rgb)
        {
            Image image = new Image();
            Texture2D tex2d = new Texture2D(1, 1, TextureFormat.RGBA32, false);
            tex2d.filterMode = FilterMode.Point;
            tex2d.wrapMode = TextureWrapMode.Clamp;
            tex2d.LoadImage(data);
            image.image_ = tex2d;
            image.witdh_ = tex2d.width;
            image.height_ = tex2d.height;
            return image;
        }

        /// <summary>
        /// After this, getImage returns null and drawing the image throws.
        /// </summary>
        public void dispose()
        {
            unuse();
            witdh_ = 0;
            height_ = 0;
        }

        public int getWidth()
        {
            return witdh_;
        }

        public int getHeight()
        {
            return height_;
        }

        public void setName(string name)
        {
            name_ = name;
        }

        public string getName()
        {
            return name_;
        }

        /// <summary>
        /// Each call adds a new GameObject carrying a fresh Graphics component.
        /// </summary>
        public Graphics getGraphics()
        {
            return new GameObject("Graphics").AddComponent<Graphics>();
        }

        public void unuse()
        {
            if (image_ == null)
            {
                return;
            }
            GameObject.Destroy(image_);
            image_ = null;
        }
    }

}

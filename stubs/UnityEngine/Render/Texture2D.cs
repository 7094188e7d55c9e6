// Part of the Unity engine stand-in: UnityEngine.Texture2D.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	// Keeps its size, format and the pixels set on it (blank, i.e. clear, until set). LoadImage reads
	// the size out of PNG or JPEG data; the pixels themselves are not decoded (nothing reads them).
	public class Texture2D : Texture
	{
		TextureFormat format_ = TextureFormat.RGBA32;
		Color[] pixels_;
		// Instantiate copies objects member by member; the copy gets its own pixels on the first change.
		object pixelsOwner_;

		internal Texture2D() { }

		public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) { }

		public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain)
		{
			if (width < 0 || height < 0) throw new ArgumentException("Texture2D size must not be negative");
			width_ = width;
			height_ = height;
			format_ = textureFormat;
		}

		// Outside the texture the coordinates are clamped or repeated, by wrapMode, as Unity does.
		public void SetPixel(int x, int y, Color color)
		{
			if (width_ == 0 || height_ == 0) return;
			if (pixels_ == null || !ReferenceEquals(pixelsOwner_, this))
			{
				pixels_ = pixels_ == null ? new Color[width_ * height_] : (Color[])pixels_.Clone();
				pixelsOwner_ = this;
			}
			x = Wrap(x, width_);
			y = Wrap(y, height_);
			pixels_[y * width_ + x] = color;
		}

		int Wrap(int v, int size)
		{
			if (wrapMode == TextureWrapMode.Clamp) return v < 0 ? 0 : (v >= size ? size - 1 : v);
			v %= size;
			return v < 0 ? v + size : v;
		}

		// Unity uploads the changed pixels to the graphics card here; with no graphics card the pixels
		// set are already all there is.
		public void Apply() { }

		// Replaces the texture with the PNG or JPEG image in data: the texture takes the image's size.
		// Returns false, leaving the texture as it was, when data is not such an image.
		public bool LoadImage(byte[] data)
		{
			int w, h;
			if (!ReadPngSize(data, out w, out h) && !ReadJpegSize(data, out w, out h)) return false;
			width_ = w;
			height_ = h;
			pixels_ = null;
			pixelsOwner_ = null;
			return true;
		}

		static bool ReadPngSize(byte[] d, out int w, out int h)
		{
			w = h = 0;
			byte[] sig = { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A };
			if (d == null || d.Length < 24) return false;
			for (int i = 0; i < sig.Length; i++) if (d[i] != sig[i]) return false;
			if (d[12] != 'I' || d[13] != 'H' || d[14] != 'D' || d[15] != 'R') return false;
			w = (d[16] << 24) | (d[17] << 16) | (d[18] << 8) | d[19];
			h = (d[20] << 24) | (d[21] << 16) | (d[22] << 8) | d[23];
			return w > 0 && h > 0;
		}

		// Walks the JPEG segments up to the start-of-frame one, which holds the size.
		static bool ReadJpegSize(byte[] d, out int w, out int h)
		{
			w = h = 0;
			if (d == null || d.Length < 4 || d[0] != 0xFF || d[1] != 0xD8) return false;
			int p = 2;
			while (p + 3 < d.Length)
			{
				if (d[p] != 0xFF) return false;
				int marker = d[p + 1];
				if (marker == 0xFF) { p++; continue; }
				if (marker == 0xD8 || marker == 0x01 || (marker >= 0xD0 && marker <= 0xD7)) { p += 2; continue; }
				int len = (d[p + 2] << 8) | d[p + 3];
				if (marker >= 0xC0 && marker <= 0xCF && marker != 0xC4 && marker != 0xC8 && marker != 0xCC)
				{
					if (p + 8 >= d.Length) return false;
					h = (d[p + 5] << 8) | d[p + 6];
					w = (d[p + 7] << 8) | d[p + 8];
					return w > 0 && h > 0;
				}
				if (marker == 0xD9 || marker == 0xDA) return false;
				p += 2 + len;
			}
			return false;
		}
	}
}

// Part of the Unity engine stand-in: UnityEngine.Texture and the texture enums.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	// The base of every texture: a size and how it is sampled. The art is missing, so a texture made
	// without a size (a placeholder loaded from Resources) is a blank square of PlaceholderSize.
	public class Texture : Object
	{
		// 100 pixels is one world unit at Unity's default 100 pixels per unit.
		internal const int PlaceholderSize = 100;

		internal int width_ = PlaceholderSize;
		internal int height_ = PlaceholderSize;

		internal Texture() { }

		public virtual int width { get { return width_; } }

		public virtual int height { get { return height_; } }

		public FilterMode filterMode { get; set; } = FilterMode.Bilinear;

		public TextureWrapMode wrapMode { get; set; } = TextureWrapMode.Repeat;
	}

	// Only a type the code keeps fields of; nothing renders into it.
	public class RenderTexture : Texture
	{
		internal RenderTexture() { }
	}

	public enum TextureFormat
	{
		RGBA32 = 4,
		ARGB32 = 5,
	}

	public enum FilterMode
	{
		Point = 0,
		Bilinear = 1,
	}

	public enum TextureWrapMode
	{
		Repeat = 0,
		Clamp = 1,
	}
}

// Part of the Unity engine stand-in: UnityEngine.Sprite.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	// A rectangle of a texture. The art is missing: a sprite loaded from Resources is a placeholder
	// covering a whole blank texture of Texture.PlaceholderSize, named after the sprite.
	public class Sprite : Object
	{
		readonly Texture2D texture_;
		readonly Rect rect_;
		readonly bool ownTexture_;

		internal Sprite()
		{
			texture_ = new Texture2D(Texture.PlaceholderSize, Texture.PlaceholderSize);
			rect_ = new Rect(0f, 0f, texture_.width, texture_.height);
			ownTexture_ = true;
		}

		public override string name
		{
			get { return base.name; }
			set
			{
				base.name = value;
				if (ownTexture_) texture_.name = value;
			}
		}

		public Texture2D texture { get { return texture_; } }

		// The sprite's rectangle in its texture, in pixels.
		public Rect rect { get { return rect_; } }

		// The same rectangle: the stand-in packs no sprites into atlases.
		public Rect textureRect { get { return rect_; } }
	}
}

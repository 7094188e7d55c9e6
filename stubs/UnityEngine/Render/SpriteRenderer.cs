// Part of the Unity engine stand-in: UnityEngine.SpriteRenderer.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	// Keeps the sprite and tint it would draw; the host prints them with the object's position.
	public class SpriteRenderer : Renderer
	{
		public Sprite sprite { get; set; }

		public Color color { get; set; } = Color.white;
	}
}

// Part of the Unity engine stand-in: UnityEngine.GUITexture (legacy screen image).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	// A screen image: centred on its object's position in viewport space (0..1, y up), as large as
	// its object's scale times the screen, then moved and grown by pixelInset (pixels). Nothing is
	// drawn: the host prints texture, colour and place.
	public class GUITexture : Behaviour
	{
		public Texture texture { get; set; }

		public Rect pixelInset { get; set; }

		// Unity's neutral tint is half grey: 0.5 shows the texture unchanged.
		public Color color { get; set; } = new Color(0.5f, 0.5f, 0.5f, 0.5f);

		// True when screenPosition (pixels, y up from the bottom) is on the image.
		public bool HitTest(Vector3 screenPosition)
		{
			Vector3 p = transform.position;
			Vector3 s = transform.localScale;
			Rect inset = pixelInset;
			float w = s.x * Screen.width + inset.width;
			float h = s.y * Screen.height + inset.height;
			float x = p.x * Screen.width - s.x * Screen.width * 0.5f + inset.x;
			float y = p.y * Screen.height - s.y * Screen.height * 0.5f + inset.y;
			float minX = Math.Min(x, x + w), maxX = Math.Max(x, x + w);
			float minY = Math.Min(y, y + h), maxY = Math.Max(y, y + h);
			return screenPosition.x >= minX && screenPosition.x < maxX && screenPosition.y >= minY && screenPosition.y < maxY;
		}
	}
}

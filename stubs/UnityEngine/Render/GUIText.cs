// Part of the Unity engine stand-in: UnityEngine.GUIText (legacy screen text) and TextAnchor.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	// Screen text placed by its object's position in viewport space (0..1, x right, y up) plus
	// pixelOffset; anchor says which point of the text sits there. Nothing is drawn: the host prints
	// text, colour and place.
	public class GUIText : Behaviour
	{
		public string text { get; set; } = string.Empty;

		public Color color { get; set; } = Color.white;

		public TextAnchor anchor { get; set; } = TextAnchor.UpperLeft;

		// 0: the font's own size.
		public int fontSize { get; set; }

		public float lineSpacing { get; set; } = 1f;

		public Vector2 pixelOffset { get; set; }

		// The pixel rectangle the text covers on the screen, y up from the bottom, sized by the
		// stand-in's text metrics (Font.TextWidth, Font.LineHeight).
		public Rect GetScreenRect()
		{
			int size = fontSize > 0 ? fontSize : Font.DefaultSize;
			float w = 0f, h = 0f;
			if (!string.IsNullOrEmpty(text))
			{
				string[] lines = text.Split('\n');
				foreach (string line in lines) w = Math.Max(w, Font.TextWidth(line, size));
				h = Font.LineHeight(size) * (1f + (lines.Length - 1) * lineSpacing);
			}
			Vector3 p = transform.position;
			float px = p.x * Screen.width + pixelOffset.x;
			float py = p.y * Screen.height + pixelOffset.y;
			int a = (int)anchor;
			float fx = (a % 3) * 0.5f;          // left, center, right
			float fy = 1f - (a / 3) * 0.5f;     // upper, middle, lower (from the bottom)
			return new Rect(px - w * fx, py - h * fy, w, h);
		}
	}

	public enum TextAnchor
	{
		UpperLeft = 0,
		UpperCenter = 1,
		UpperRight = 2,
		MiddleLeft = 3,
		MiddleCenter = 4,
		MiddleRight = 5,
		LowerLeft = 6,
		LowerCenter = 7,
		LowerRight = 8,
	}
}

// Part of the Unity engine stand-in: UnityEngine.Font.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	// A font asset. Nothing is drawn, so a font only has a name; text sizes use DefaultSize when no
	// size is given, the size of Unity's built-in font.
	public class Font : Object
	{
		internal const int DefaultSize = 16;

		public Font() { }

		// The stand-in's text metrics: a line is 1.2 font sizes high; a narrow (Latin, digit, half-width
		// kana) character is half a font size wide, any other (kanji, kana, full-width) a whole one.
		internal static float LineHeight(int size) { return size * 1.2f; }

		internal static float TextWidth(string line, int size)
		{
			float w = 0f;
			foreach (char c in line)
			{
				if (c == '\r') continue;
				bool narrow = c < 0x1100 || (c >= 0xFF61 && c <= 0xFFDC) || (c >= 0xFFE8 && c <= 0xFFEE);
				w += narrow ? size * 0.5f : size;
			}
			return w;
		}
	}
}

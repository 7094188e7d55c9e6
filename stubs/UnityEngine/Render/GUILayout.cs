// Part of the Unity engine stand-in: UnityEngine.GUILayout, the automatically placed GUI controls.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	// Controls are stacked down the screen from the top, each as wide as the screen less its
	// margins, as Unity lays them out with no area or group of its own. Each draw call appends one
	// line to EngineHost.GuiLog, like GUI's: button (x,y,w,h) "text".
	public static class GUILayout
	{
		const float Margin = 4f;
		const float PaddingV = 3f;
		static float y_;

		internal static void NewPass() { y_ = 0f; }

		// True when the mouse button was released this frame over the button.
		public static bool Button(string text)
		{
			GUI.Sync();
			GUIStyle style = GUI.skin.button ?? GUI.DefaultSkin.button;
			float h = Font.LineHeight(style.EffectiveFontSize) + 2f * PaddingV;
			Rect r = new Rect(Margin, y_ + Margin, Math.Max(0f, Screen.width - 2f * Margin), h);
			y_ += Margin + h;
			GUI.Log("button", r, GUI.Quote(text));
			return GUI.Clicked(r);
		}
	}
}

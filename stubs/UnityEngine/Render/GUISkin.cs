// Part of the Unity engine stand-in: UnityEngine.GUISkin, GUIStyle and GUIStyleState.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	// The styles GUI controls take when no style is passed. A new skin (also one loaded from
	// Resources, as the art is missing) has the default look: light grey text of the font's size.
	public class GUISkin : Object
	{
		public GUISkin()
		{
			label = new GUIStyle();
			label.normal.textColor = new Color(0.9f, 0.9f, 0.9f, 1f);
			button = new GUIStyle();
			button.normal.textColor = new Color(0.9f, 0.9f, 0.9f, 1f);
		}

		public GUIStyle label { get; set; }

		public GUIStyle button { get; set; }
	}

	// How a control's text looks. A new style has black text at the font's own size (fontSize 0).
	public class GUIStyle
	{
		readonly GUIStyleState normal_ = new GUIStyleState();

		public int fontSize { get; set; }

		public GUIStyleState normal { get { return normal_; } }

		internal int EffectiveFontSize { get { return fontSize > 0 ? fontSize : Font.DefaultSize; } }
	}

	public class GUIStyleState
	{
		public Color textColor { get; set; } = new Color(0f, 0f, 0f, 1f);
	}
}

// Part of the Unity engine stand-in: UnityEngine.LayerMask.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public struct LayerMask
	{
		// Unity's built-in layer names; the other layers have no name.
		static readonly string[] names_ = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI" };

		// The name of layer (0..31), or "" when it has none.
		public static string LayerToName(int layer)
		{
			return layer >= 0 && layer < names_.Length ? names_[layer] : string.Empty;
		}
	}
}

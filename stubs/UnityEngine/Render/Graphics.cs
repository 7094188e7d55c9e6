// Part of the Unity engine stand-in: UnityEngine.Graphics.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	// Unity's drawing class. The code only names it as a parameter and return type (and passes null),
	// so it has no members.
	public class Graphics
	{
	}
}

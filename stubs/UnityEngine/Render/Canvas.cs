// Part of the Unity engine stand-in: UnityEngine.Canvas.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	// The root of UI elements (such as UnityEngine.UI.RawImage); the code only finds it and parents
	// elements to its transform.
	public class Canvas : Behaviour
	{
	}
}

// Part of the Unity engine stand-in: UnityEngine.RuntimeAnimatorController.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	// An animation controller asset; the code only loads and keeps them, so it is a name.
	public class RuntimeAnimatorController : Object
	{
		internal RuntimeAnimatorController() { }
	}
}

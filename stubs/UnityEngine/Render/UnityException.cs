// Part of the Unity engine stand-in: UnityEngine.UnityException, the engine's own error.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class UnityException : Exception
	{
		public UnityException() : base("A Unity runtime error occurred!") { }
	}
}

// Part of the Unity engine stand-in: UnityEngine.Renderer, the base of the components that show something.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	// Nothing is drawn: the renderer keeps whether it is shown, its material and its sorting layer,
	// so the host can print the screen.
	public class Renderer : Component
	{
		Material material_;

		public bool enabled { get; set; } = true;

		public string sortingLayerName { get; set; } = "Default";

		// As in Unity, reading material gives this renderer its own copy, so a change made through
		// one renderer (or one instantiated copy of a prefab) does not show on the others.
		public Material material
		{
			get
			{
				if (material_ == null)
				{
					material_ = new Material("Shader \"Default-Material\" {SubShader {Pass {}}}");
					material_.owner_ = this;
				}
				else if (!ReferenceEquals(material_.owner_, this))
				{
					material_ = new Material(material_);
					material_.owner_ = this;
				}
				return material_;
			}
		}
	}
}

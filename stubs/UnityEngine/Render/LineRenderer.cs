// Part of the Unity engine stand-in: UnityEngine.LineRenderer.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	// Keeps the points of the line. Unity starts a line renderer with two points, (0,0,0) and (0,0,1).
	public class LineRenderer : Renderer
	{
		Vector3[] positions_ = new Vector3[] { new Vector3(0f, 0f, 0f), new Vector3(0f, 0f, 1f) };
		// Instantiate copies components member by member; the copy gets its own array on the first
		// change instead of writing into the prefab's.
		object positionsOwner_;

		public void SetPosition(int index, Vector3 position)
		{
			if (index < 0 || index >= positions_.Length)
			{
				Debug.LogError("LineRenderer.SetPosition index out of bounds: " + index);
				return;
			}
			if (!ReferenceEquals(positionsOwner_, this))
			{
				positions_ = (Vector3[])positions_.Clone();
				positionsOwner_ = this;
			}
			positions_[index] = position;
		}
	}
}

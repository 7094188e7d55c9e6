// Part of the Unity engine stand-in: UnityEngine.RectTransform and UnityEngine.UI.RawImage.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	// The layout of a UI element. In Unity it replaces the object's Transform; here the object keeps
	// its Transform, and a RectTransform reads and writes that Transform's localPosition and
	// localScale, and holds the UI-only values (size, pivot, anchors) itself.
	public class RectTransform : Transform
	{
		public Vector2 sizeDelta { get; set; } = new Vector2(100f, 100f);

		public Vector2 pivot { get; set; } = new Vector2(0.5f, 0.5f);

		public Vector2 anchorMin { get; set; } = new Vector2(0.5f, 0.5f);

		public Vector2 anchorMax { get; set; } = new Vector2(0.5f, 0.5f);

		public new Vector3 localPosition
		{
			get { return gameObject.transform.localPosition; }
			set { gameObject.transform.localPosition = value; }
		}

		public new Vector3 localScale
		{
			get { return gameObject.transform.localScale; }
			set { gameObject.transform.localScale = value; }
		}

		internal RectTransform CopyFor(GameObject owner)
		{
			RectTransform r = new RectTransform();
			r.gameObject = owner;
			r.sizeDelta = sizeDelta;
			r.pivot = pivot;
			r.anchorMin = anchorMin;
			r.anchorMax = anchorMax;
			return r;
		}
	}
}

namespace UnityEngine.UI
{
	// A UI element showing part of a texture. Nothing is drawn: the host prints texture and place.
	public class RawImage : Behaviour
	{
		RectTransform rectTransform_;

		public Texture texture { get; set; }

		// The part of the texture shown, in 0..1 from the bottom left.
		public Rect uvRect { get; set; } = new Rect(0f, 0f, 1f, 1f);

		public RectTransform rectTransform
		{
			get
			{
				if (rectTransform_ == null)
				{
					rectTransform_ = new RectTransform();
					rectTransform_.gameObject = gameObject;
				}
				// An instantiated copy starts with the original's layout values but its own object.
				else if (!ReferenceEquals(rectTransform_.gameObject, gameObject))
					rectTransform_ = rectTransform_.CopyFor(gameObject);
				return rectTransform_;
			}
		}
	}
}

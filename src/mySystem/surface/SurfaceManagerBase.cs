using System.Collections.Generic;
using mySystem.ui;
using Input = UnityEngine.Input;
using Screen = UnityEngine.Screen;

namespace mySystem.surface
{
	// Owns the surfaces (later ones lie on top), hands them the engine's pointer each frame and
	// draws them in order.
	public class SurfaceManagerBase
	{
		protected List<SurfaceBase> surfaceList_ = new List<SurfaceBase>();

		/// <summary>The surface the finger went down on, until it comes up.</summary>
		protected SurfaceBase touchSurface_;

		public List<SurfaceBase> getSurfaceList()
		{
			return surfaceList_;
		}

		/// <summary>Places and sizes the surfaces for the screen; see the subclass.</summary>
		public virtual void adjustSurfaceLayout()
		{
		}

		public void clearTouchComponent()
		{
			for (int i = 0; i < surfaceList_.Count; i++)
			{
				surfaceList_[i].clearTouchComponent();
			}
		}

		/// <summary>
		/// Drawing starts and ends around these: the surfaces register their areas as they draw,
		/// and a touch whose area is not registered again is cancelled by the next doEvents.
		/// </summary>
		public void beginTouchRegist(Graphics g)
		{
		}

		public void endTouchRegist(Graphics g)
		{
		}

		/// <summary>
		/// Hands the mouse (the first finger) to the surfaces: a press goes to the top surface
		/// with an area under it (else the top one under it at all), moves and the release to
		/// that same surface. With a second finger down, the change of the two fingers' distance
		/// goes to that surface first, as a pinch.
		/// </summary>
		public void doEvents()
		{
			int px = (int)Input.mousePosition.x;
			int py = Screen.height - (int)Input.mousePosition.y;
			for (int i = 0; i < surfaceList_.Count; i++)
			{
				surfaceList_[i].checkTouchComponent();
			}
			if (Input.touchCount == 2 && touchSurface_ != null)
			{
				UnityEngine.Touch a = Input.GetTouch(0);
				UnityEngine.Touch b = Input.GetTouch(1);
				float before = ((a.position - a.deltaPosition) - (b.position - b.deltaPosition)).magnitude;
				touchSurface_.touchPinch((int)((a.position - b.position).magnitude - before));
			}
			if (Input.GetMouseButtonDown(0))
			{
				touchSurface_ = null;
				for (int i = surfaceList_.Count - 1; i >= 0 && touchSurface_ == null; i--)
				{
					if (surfaceList_[i].hitTest(px, py, false) != null)
					{
						touchSurface_ = surfaceList_[i];
					}
				}
				for (int i = surfaceList_.Count - 1; i >= 0 && touchSurface_ == null; i--)
				{
					SurfaceBase s = surfaceList_[i];
					if (px >= s.getX() && px < s.getX() + s.getWidth() && py >= s.getY() && py < s.getY() + s.getHeight())
					{
						touchSurface_ = s;
					}
				}
				if (touchSurface_ != null)
				{
					touchSurface_.touchDown(px, py);
				}
			}
			else if (Input.GetMouseButton(0) && touchSurface_ != null)
			{
				touchSurface_.touchMove(px, py);
			}
			if (Input.GetMouseButtonUp(0) && touchSurface_ != null)
			{
				touchSurface_.touchUp(px, py);
				touchSurface_ = null;
			}
		}

		/// <summary>Each surface starts drawing in screen pixels (scale 100) and sets its own scale.</summary>
		public virtual void draw(Graphics g)
		{
			for (int i = 0; i < surfaceList_.Count; i++)
			{
				g.scale(100);
				surfaceList_[i].draw(g);
			}
		}

		/// <summary>Shows the touch ranges of every surface.</summary>
		public virtual void drawComponents(Graphics g)
		{
			for (int i = 0; i < surfaceList_.Count; i++)
			{
				g.scale(100);
				surfaceList_[i].drawComponents(g);
			}
		}
	}
}

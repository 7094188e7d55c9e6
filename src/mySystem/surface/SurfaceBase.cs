using System.Collections.Generic;
using mySystem.ui;

namespace mySystem.surface
{
	// A rectangle of the screen that draws itself in its own units (screen pixels * 100 /
	// scale ratio) and holds the touch areas registered while it drew. Its manager hands it the
	// finger in screen pixels (origin top left); it turns that into events on one component at a
	// time: PRESSED, TOUCH_KEEP each frame, DRAGGED while a dragging area moves, LONG_TAP,
	// DRAGGED_OUT when the finger leaves, RELEASED and CLICKED when it comes up, TOUCH_CANCEL
	// when the area is no longer registered.
	public class SurfaceBase
	{
		protected int x_;
		protected int y_;
		protected int width_;
		protected int height_;
		protected int scaleRatio_ = 100;

		protected List<TouchComponent> touchComponents_ = new List<TouchComponent>();

		// The touch in progress: down on this surface, the component it is on (found again by key
		// after each registration), the last point in surface units, when it went down.
		protected bool touch_;
		protected TouchComponent capture_;
		protected long captureKey_;
		protected int lastX_;
		protected int lastY_;
		protected float downTime_;
		protected bool longTap_;

		public int getX() { return x_; }
		public int getY() { return y_; }
		public int getWidth() { return width_; }
		public int getHeight() { return height_; }

		public void setSize(int w, int h)
		{
			width_ = w;
			height_ = h;
		}

		public void setHeight(int h) { height_ = h; }

		public void setLocation(int x, int y)
		{
			x_ = x;
			y_ = y;
		}

		/// <summary>Percent: 200 draws one unit as two screen pixels.</summary>
		public int getScaleRatio() { return scaleRatio_; }
		public void setScaleRatio(int ratio) { scaleRatio_ = ratio > 0 ? ratio : 100; }

		/// <summary>A game surface shows the forms; its areas go when the form stack changes.</summary>
		public virtual bool isGameSurface() { return true; }

		public virtual void draw(Graphics g) { }

		/// <summary>Receives the events of this surface's components.</summary>
		protected virtual void onTouchEvent(TouchEvent ev) { }

		/// <summary>A finger went down on this surface and is still down.</summary>
		public bool isTouch() { return touch_; }

		/// <summary>The finger is down on a component with this id.</summary>
		public bool checkFirstTouch(int id)
		{
			return capture_ != null && capture_.id == id;
		}

		/// <summary>
		/// Registers a touch area x, y, w, h in surface units; unless the option lifts the limit,
		/// the part outside the surface is cut off, and nothing is registered (null) when none is
		/// left.
		/// </summary>
		public TouchComponent addTouchComponent(int id, int x, int y, int w, int h, int value, TouchOption option)
		{
			if (option == null || (option.flag_ & TouchOption.FLAG_CANCEL_SCREEN_LIMIT) == 0)
			{
				int sw = width_ * 100 / scaleRatio_;
				int sh = height_ * 100 / scaleRatio_;
				int r = System.Math.Min(x + w, sw);
				int b = System.Math.Min(y + h, sh);
				x = System.Math.Max(x, 0);
				y = System.Math.Max(y, 0);
				w = r - x;
				h = b - y;
				if (w <= 0 || h <= 0)
				{
					return null;
				}
			}
			TouchComponent c = new TouchComponent(id, x, y, w, h, value, option);
			touchComponents_.Add(c);
			if (capture_ != null && c.getKey() == captureKey_)
			{
				capture_ = c;
			}
			return c;
		}

		public void clearTouchComponent()
		{
			touchComponents_.Clear();
		}

		/// <summary>Shows every area's range: buttons filled, list rows underlined, others framed.</summary>
		public virtual void drawComponents(Graphics g)
		{
			g.setRenderRect(x_, y_, width_, height_);
			g.scale(scaleRatio_);
			try
			{
				for (int i = 0; i < touchComponents_.Count; i++)
				{
					TouchComponent c = touchComponents_[i];
					bool on = c == capture_;
					g.setColor(on ? 255 : 0, on ? 64 : 160, on ? 64 : 255, 128);
					if ((c.getFlag() & TouchOption.FLAG_TOUCH_F_RECT) != 0)
					{
						g.fillRect(c.x, c.y, c.w, c.h);
					}
					else if ((c.getFlag() & TouchOption.FLAG_MARKER) != 0)
					{
						g.drawLine(c.x, c.y + c.h - 1, c.x + c.w - 1, c.y + c.h - 1);
					}
					else
					{
						g.drawRect(c.x, c.y, c.w, c.h);
					}
				}
			}
			finally
			{
				g.scale(100);
				g.clearRenderRect();
			}
		}

		//*** touch, fed by the surface manager in screen pixels

		protected int toLocalX(int px) { return (px - x_) * 100 / scaleRatio_; }
		protected int toLocalY(int py) { return (py - y_) * 100 / scaleRatio_; }

		/// <summary>The component the point hits first: top priority, then the later registered.</summary>
		public TouchComponent hitTest(int px, int py, bool throughOnly)
		{
			int lx = toLocalX(px);
			int ly = toLocalY(py);
			TouchComponent hit = null;
			for (int i = 0; i < touchComponents_.Count; i++)
			{
				TouchComponent c = touchComponents_[i];
				if (throughOnly && (c.getFlag() & TouchOption.FLAG_THROUGH) == 0)
				{
					continue;
				}
				if (!c.contains(lx, ly))
				{
					continue;
				}
				if (hit == null || c.getPriority() >= hit.getPriority())
				{
					hit = c;
				}
			}
			return hit;
		}

		private void fire(int type, TouchComponent c, int dx, int dy)
		{
			onTouchEvent(new TouchEvent(type, c, lastX_, lastY_, dx, dy));
		}

		private void take(TouchComponent c)
		{
			capture_ = c;
			captureKey_ = c.getKey();
			downTime_ = UnityEngine.Time.realtimeSinceStartup;
			longTap_ = false;
			fire(TouchEvent.TYPE_PRESSED, c, 0, 0);
		}

		private static bool isDrag(TouchComponent c)
		{
			return c.option != null && (c.option.dragX_ || c.option.dragY_ || c.option.scroll_ != null);
		}

		/// <summary>
		/// Called before the finger is handed over: a component not registered again since the
		/// touch took it (the screen changed) gets TOUCH_CANCEL.
		/// </summary>
		public void checkTouchComponent()
		{
			if (capture_ == null || touchComponents_.Contains(capture_))
			{
				return;
			}
			TouchComponent c = capture_;
			capture_ = touchComponents_.Find(t => t.getKey() == captureKey_);
			if (capture_ == null)
			{
				fire(TouchEvent.TYPE_TOUCH_CANCEL, c, 0, 0);
			}
		}

		public void touchDown(int px, int py)
		{
			touch_ = true;
			lastX_ = toLocalX(px);
			lastY_ = toLocalY(py);
			capture_ = null;
			TouchComponent c = hitTest(px, py, false);
			if (c != null)
			{
				take(c);
			}
		}

		public void touchMove(int px, int py)
		{
			int lx = toLocalX(px);
			int ly = toLocalY(py);
			int dx = lx - lastX_;
			int dy = ly - lastY_;
			lastX_ = lx;
			lastY_ = ly;
			if (capture_ == null)
			{
				// A finger sliding onto a pass-through area (a direction key) takes it up.
				TouchComponent t = hitTest(px, py, true);
				if (t != null)
				{
					take(t);
				}
				return;
			}
			TouchComponent c = capture_;
			if (!isDrag(c) && !c.contains(lx, ly))
			{
				capture_ = null;
				fire(TouchEvent.TYPE_DRAGGED_OUT, c, dx, dy);
				touchMove(px, py);
				return;
			}
			if (isDrag(c) && (dx != 0 || dy != 0))
			{
				fire(TouchEvent.TYPE_DRAGGED, c, dx, dy);
			}
			if (capture_ != c)
			{
				return;
			}
			fire(TouchEvent.TYPE_TOUCH_KEEP, c, 0, 0);
			if (!longTap_ && capture_ == c && !isDrag(c)
				&& (UnityEngine.Time.realtimeSinceStartup - downTime_) * 1000 >= TouchEvent.LONG_TAP_MS)
			{
				longTap_ = true;
				fire(TouchEvent.TYPE_TOUCH_LONG_TAP, c, 0, 0);
			}
		}

		/// <summary>Two fingers moved d screen pixels apart (together if negative): PINCH to the component the touch is on.</summary>
		public void touchPinch(int d)
		{
			if (capture_ == null || d == 0)
			{
				return;
			}
			TouchEvent ev = new TouchEvent(TouchEvent.TYPE_PINCH, capture_, lastX_, lastY_, 0, 0);
			ev.pinch = d * 100 / scaleRatio_;
			onTouchEvent(ev);
		}

		public void touchUp(int px, int py)
		{
			touchMove(px, py);
			TouchComponent c = capture_;
			touch_ = false;
			capture_ = null;
			if (c != null)
			{
				fire(TouchEvent.TYPE_RELEASED, c, 0, 0);
				if (!longTap_)
				{
					fire(TouchEvent.TYPE_CLICKED, c, 0, 0);
				}
			}
		}
	}
}

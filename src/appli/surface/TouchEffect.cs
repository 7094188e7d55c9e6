/*
 * Represents one short-lived touch highlight on a surface, reused from TouchEffectManager's pool
 * through init. frame moves it by velocity and acceleration over real elapsed time and reports
 * when it has expired. draw renders it in the surface's scaled coordinates, and only the button
 * kind draws anything.
 */
using System;
using mySystem.surface;
using mySystem.ui;
using mySystem.util;
using appli.resource;

namespace appli.surface
{
	public class TouchEffect
	{
		public static readonly int	ID_BUTTON		= 0;
		public static readonly int	ID_BUILDTAB		= 1;
		public static readonly int	ID_HUMAN		= 2;
		public static readonly int	ID_MAPCHIP		= 3;

		public SurfaceBase surface_;
		public float x_;
		public float y_;
		public float vx_;
		public float vy_;
		public float ax_;
		public float ay_;
		public long time_;
		public long key_;
		public int id_;
		public object arg_;

		protected long lastFrameTime_;


		public TouchEffect ()
		{
		}

		public void init (SurfaceBase surface, int id, float x, float y, TouchComponent component)
		{
			init (surface, id, x, y, component, null);
		}

		public void init (SurfaceBase surface, int id, float x, float y, TouchComponent component, object arg)
		{
			this.surface_ = surface;
			this.id_ = id;
			this.x_ = x;
			this.y_ = y;
			// time_ is the start point for expiry and fading, and lastFrameTime_ is the base for
			// the first movement step.
			this.time_ = this.lastFrameTime_ = java.lang.System.currentTimeMillis ();
			this.arg_ = arg;
			// key_ stays 0 when there is no component. The manager's component removals compare
			// against this key.
			this.key_ = 0;

			if (component != null) {
				this.key_ = component.getKey ();
			}
			this.vx_ = this.vy_ = 0;
			this.ax_ = this.ay_ = 0;
		}

		public Boolean frame ()
		{
			int limit = 8;
			// Age is counted in 50 ms steps, so the effect expires once 8 steps (400 ms) have
			// passed.
			int time = (int)(java.lang.System.currentTimeMillis () - time_) / 50;

			if (time >= limit) {
				return true;
			}

			double ovx = this.vx_;
			double ovy = this.vy_;

			double d = (java.lang.System.currentTimeMillis () - this.lastFrameTime_) / 1000.0;

			this.x_ += (float)(this.vx_ * d);
			this.y_ += (float)(this.vy_ * d);

			this.vx_ += (float)(this.ax_ * d);
			this.vy_ += (float)(this.ay_ * d);

			// Velocity is zeroed when acceleration flips its sign within one step, so deceleration
			// stops the motion instead of reversing it.
			if ((ovx >= 0 && this.vx_ < 0) || (this.vx_ >= 0 && ovx < 0)) {
				this.vx_ = 0;
			}
			if ((ovy >= 0 && this.vy_ < 0) || (this.vy_ >= 0 && ovy < 0)) {
				this.vy_ = 0;
			}

			this.lastFrameTime_ = java.lang.System.currentTimeMillis ();

			return false;
		}

		public void draw (Graphics g)
		{
			float ratio = surface_.getScaleRatio () / 100f;
			int time = (int)(java.lang.System.currentTimeMillis () - time_) / 50;

			if (id_ == ID_BUTTON) {
				// For buttons, arg_ must be an object array holding an Image and a float array.
				// The float array holds width, height, four values passed rounded to
				// drawScaledImage, and an optional factor at index 6.
				object[] args = (object[])arg_;
				Image i = (Image)args [0];
				float[] b = (float[])(args [1]);

				// Alpha fades from 160 by 18 per step, so step 3 gives 106.
				int a = 160 - 18 * (time);
				if (a <= 0) {
					return;
				}

				// The image grows by 2.5 scaled units per step and is shifted back by half that
				// growth so it stays centered on the touch point.
				float x = 2.5f * time * ratio;
				float y = 2.5f * time * ratio;

				float sx = surface_.getX () + x_ * ratio - x / 2;
				float sy = surface_.getY () + y_ * ratio - y / 2;
				float sw = b [0] * ratio;
				float sh = b [1] * ratio;

				if (b.Length > 6) {
					float o = b [6];
					x *= o;
					y *= o;
					sx *= o;
					sy *= o;
					sw *= o;
					sh *= o;
				}

				g.setRenderMode (Graphics.OP_ADD, a, (255 - a));
				g.drawScaledImage (i, sx, sy, sw + x, sh + y, (int)(b [2] + 0.5f), (int)(b [3] + 0.5f),
					(int)(b [4] + 0.5f), (int)(b [5] + 0.5f));
				g.setRenderMode (Graphics.OP_REPL, 255, 0);
			} else if (id_ == ID_BUILDTAB) {
			} else if (id_ == ID_HUMAN) {
				AppData appdat = AppData.getInstance ();

			} else if (id_ == ID_MAPCHIP) {
			}
		}
	}
}

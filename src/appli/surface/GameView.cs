using System.Collections.Generic;
using mySystem.surface;
using mySystem.ui;

namespace appli.surface
{
	// The game's view: the surface the forms draw on, in game units (240 across; one unit is
	// getScaleRatio() / 100 screen pixels). A form registers its touch areas while it draws,
	// through the static addTouch, and they hold until the next frame's drawing. A touch goes
	// to the top form (onTouchEvent), then does what the area's value says: see touchValue.
	public class GameView : SurfaceBase
	{
		/// <summary>Key ids of touch values 0x10000 | KEYID_*: the canvas's key codes.</summary>
		public static readonly int KEYID_LEFT = MyCanvas.KEY_LEFT;
		public static readonly int KEYID_RIGHT = MyCanvas.KEY_RIGHT;
		public static readonly int KEYID_SOFT1 = MyCanvas.KEY_SOFT_1;
		public static readonly int KEYID_SOFT2 = MyCanvas.KEY_SOFT_2;

		/// <summary>Kinds of touch value (the high 16 bits); the low 16 bits are the value.</summary>
		public const int VALUE_KEY = 0x10000;
		public const int VALUE_SELECT = 0x20000;
		public const int VALUE_MENU = 0x30000;

		/// <summary>One area: type, screen x, y, w, h (margins added), and the value it reports.</summary>
		public static List<int[]> touches_ = new List<int[]>();

		private static int frame_ = -1;

		private static GameView instance_;

		private GameView()
		{
		}

		public static GameView getInstance()
		{
			if (instance_ == null)
			{
				instance_ = new GameView();
			}
			return instance_;
		}

		/// <summary>The view has no pictures of its own in the resource archive: its scroll bar is drawn with shapes.</summary>
		public static void load(mySystem.util.JarInflater jar)
		{
		}

		/// <summary>Width of the view in game units.</summary>
		public int getGameWidth()
		{
			return getWidth() * 100 / getScaleRatio();
		}

		public int getGameHeight()
		{
			return getHeight() * 100 / getScaleRatio();
		}

		/// <summary>Height of the pad's soft-key frames (GamePad's TEX_SOFT1_FRAME), in the pad's units.</summary>
		private const int SOFT_BAR_HEIGHT = 34;

		/// <summary>
		/// Game units at the bottom of the view covered by the pad's soft-key bar: the bar lies
		/// along the bottom of the pad, the surface over the view that shows no form.
		/// </summary>
		public int getSideSoftHeight()
		{
			SurfaceManagerBase sm = MyCanvas.getInstance().getSurfaceManager();
			if (sm == null)
			{
				return 0;
			}
			List<SurfaceBase> list = sm.getSurfaceList();
			for (int i = 0; i < list.Count; i++)
			{
				SurfaceBase s = list[i];
				if (s.isGameSurface())
				{
					continue;
				}
				int barTop = s.getY() + s.getHeight() - SOFT_BAR_HEIGHT * s.getScaleRatio() / 100;
				int covered = getY() + getHeight() - barTop;
				return covered > 0 ? covered * 100 / getScaleRatio() : 0;
			}
			return 0;
		}

		/// <summary>
		/// Registers the rectangle x, y, w, h (in g's drawing coordinates, widened by opt's
		/// margins) as a touch area of the given type answering id. The list starts afresh each
		/// frame.
		/// </summary>
		public static void addTouch(mySystem.ui.Graphics g, int type, int x, int y, int w, int h, int id, TouchOption opt)
		{
			if (frame_ != UnityEngine.Time.frameCount)
			{
				frame_ = UnityEngine.Time.frameCount;
				touches_.Clear();
			}
			int[] m = (opt != null) ? opt.margin_ : new int[4];
			touches_.Add(new int[] { type, g.getOriginX() + x - m[0], g.getOriginY() + y - m[1], w + m[0] + m[2], h + m[1] + m[3], id });
			TouchComponent c = getInstance().add(type, g.getOriginX() + x, g.getOriginY() + y, w, h, id, opt);
			// The button is painted where its area is: a press effect (TitleForm) is placed there.
			if (c != null)
			{
				c.setPaint(g.getOriginX() + x, g.getOriginY() + y);
			}
		}

		/// <summary>Registers an area for the form being drawn now, the one its touches go to.</summary>
		private TouchComponent add(int type, int x, int y, int w, int h, int value, TouchOption opt)
		{
			TouchComponent c = addTouchComponent(type, x, y, w, h, value, opt);
			if (c != null)
			{
				c.owner = form.FormManager.getInstance().getCurrentForm();
			}
			return c;
		}

		public static void addTouch(Graphics g, int type, int x, int y, int w, int h, int value)
		{
			addTouch(g, type, x, y, w, h, value, null);
		}

		/// <summary>The whole view as one area of the type, answering value (0: the select key).</summary>
		public static void addTouch(int type, int value, TouchOption opt)
		{
			GameView v = getInstance();
			v.add(type, 0, 0, v.getGameWidth(), v.getGameHeight(), value, opt);
		}

		public static void addTouch(int type, TouchOption opt)
		{
			addTouch(type, 0, opt);
		}

		public static void addTouch(int type)
		{
			addTouch(type, 0, null);
		}

		/// <summary>Shows the top form and the forms under it, in game units.</summary>
		public override void draw(Graphics g)
		{
			g.setRenderRect(getX(), getY(), getWidth(), getHeight());
			g.scale(getScaleRatio());
			try
			{
				form.FormManager.getInstance().draw(g);
			}
			finally
			{
				g.scale(100);
				g.clearRenderRect();
			}
		}

		/// <summary>
		/// A vertical scroll bar over x, y, w, h: the page of page units out of max starting at
		/// value, as a thumb in the trough; focused draws the thumb lit, inset narrows it.
		/// </summary>
		public void drawVerticalScroll(Graphics g, int x, int y, int w, int h, int value, int max, int page, bool focused, int inset)
		{
			g.setColor(200, 200, 200);
			g.fillRect(x, y, w, h);
			if (max <= 0 || page >= max)
			{
				return;
			}
			int th = System.Math.Max(h * page / max, 4);
			int ty = y + (h - th) * System.Math.Min(System.Math.Max(value, 0), max - page) / (max - page);
			if (focused)
			{
				g.setColor(255, 157, 187);
			}
			else
			{
				g.setColor(90, 90, 90);
			}
			g.fillRect(x + inset, ty, w - inset * 2, th);
		}

		/// <summary>
		/// Touches go to the top form only (areas drawn by the forms under it do nothing, but
		/// their form hears that a touch was cancelled): it hears of every touch first, then the
		/// area's value is applied.
		/// </summary>
		protected override void onTouchEvent(TouchEvent ev)
		{
			bririlin.unity.form.FormBase top = form.FormManager.getInstance().getTopForm();
			TouchComponent c = ev.component;
			if (c.owner != null && c.owner != top)
			{
				bririlin.unity.form.FormBase owner = c.owner as bririlin.unity.form.FormBase;
				if (ev.type == TouchEvent.TYPE_TOUCH_CANCEL && owner != null)
				{
					owner.onTouchEvent(ev);
				}
				return;
			}
			if (top == null)
			{
				return;
			}
			top.onTouchEvent(ev);
			TouchOption o = c.option;
			if (o != null && (o.dragRange_ != null || o.scroll_ != null))
			{
				if (ev.type == TouchEvent.TYPE_PRESSED || ev.type == TouchEvent.TYPE_DRAGGED)
				{
					touchDrag(top, c, ev);
				}
				return;
			}
			// Areas that follow the finger (a map) are the form's own business.
			if ((o != null && (o.dragX_ || o.dragY_)) || ev.type != TouchEvent.TYPE_CLICKED)
			{
				return;
			}
			bool extended = o != null && o.extendValues_ != null;
			if (extended)
			{
				for (int i = 0; i < o.extendValues_.Length; i++)
				{
					touchValue(top, o.extendValues_[i], false);
				}
			}
			touchValue(top, c.value, !extended);
		}

		/// <summary>
		/// Applies a touched value: kind VALUE_KEY clicks the key in its low bits; kind 0 clicks
		/// the key of the value, or the select key for 0; any other kind is handed to the form's
		/// setTouchValue(value, low bits). A select or menu focus that stays the same (the
		/// item was already chosen) then clicks the select key too, when confirm is set.
		/// </summary>
		private void touchValue(TouchValueAccessor owner, int value, bool confirm)
		{
			MyCanvas canvas = MyCanvas.getInstance();
			int kind = value & ~0xffff;
			int low = (short)(value & 0xffff);
			if (kind == VALUE_KEY)
			{
				canvas.keyClick(low);
				return;
			}
			if (kind == 0)
			{
				canvas.keyClick(value == 0 ? MyCanvas.KEY_SELECT : value);
				return;
			}
			int before = owner.getTouchValue(value, low);
			owner.setTouchValue(value, low);
			if (confirm && (kind == VALUE_SELECT || kind == VALUE_MENU) && before != -1 && before == owner.getTouchValue(value, low))
			{
				canvas.keyClick(MyCanvas.KEY_SELECT);
			}
		}

		/// <summary>
		/// A slider gives the step under the finger (0..steps-1 of its range); a scroll bar the
		/// first line of the page centred on the finger. On the press the extended values (the
		/// row's focus) are set as well.
		/// </summary>
		private void touchDrag(TouchValueAccessor owner, TouchComponent c, TouchEvent ev)
		{
			TouchOption o = c.option;
			int v;
			if (o.dragRange_ != null)
			{
				int[] r = o.dragRange_;
				v = (o.dragStepsX_ > 0 && r[2] > 0) ? step(ev.x - r[0], r[2], o.dragStepsX_) : step(ev.y - r[1], r[3], o.dragStepsY_);
			}
			else
			{
				int max = o.scroll_[0];
				int page = o.scroll_.Length > 1 ? o.scroll_[1] : 0;
				v = (ev.y - c.y) * max / System.Math.Max(c.h, 1) - page / 2;
				v = System.Math.Max(0, System.Math.Min(v, max - page));
			}
			if (ev.type == TouchEvent.TYPE_PRESSED && o.extendValues_ != null)
			{
				for (int i = 0; i < o.extendValues_.Length; i++)
				{
					touchValue(owner, o.extendValues_[i], false);
				}
			}
			owner.setTouchValue(c.value, v);
		}

		private static int step(int pos, int length, int steps)
		{
			if (length <= 0 || steps <= 0)
			{
				return 0;
			}
			return System.Math.Max(0, System.Math.Min(pos * steps / length, steps - 1));
		}
	}
}

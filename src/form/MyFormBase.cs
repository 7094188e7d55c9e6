namespace form
{
	using appli.resource;
	using mySystem.ui;

	/// <summary>
	/// Base of the park's forms: the hub, canvas and form manager at hand, the answer of the last
	/// dialog pushed (cw), default life-cycle steps, and the window and text helpers.
	/// </summary>
	public class MyFormBase : bririlin.unity.form.FormBase
	{
		/// <summary>Indexes of the rectangle drawWindow returns: the window, then its inner box.</summary>
		public const int WNDRET_TOP = 0;
		public const int WNDRET_LEFT = 1;
		public const int WNDRET_RIGHT = 2;
		public const int WNDRET_BOTTOM = 3;
		public const int WNDRET_BOX_LEFT = 4;
		public const int WNDRET_BOX_RIGHT = 5;
		public const int WNDRET_BOX_TOP = 6;
		public const int WNDRET_BOX_BOTTOM = 7;
		public const int WNDRET_BOX_END = 8;

		/// <summary>drawWindow flag: draw the inner box.</summary>
		public const int WNDFLAG_BOX = 1;

		// The phone's screen width; windows are centred on it, and vertically on y 120.
		private const int DISPLAY_WIDTH = 240;
		private const int TITLE_HEIGHT = 15;

		public AppData apdat_;
		public MyCanvas gc_;
		public FormManager formMan_;
		/// <summary>The canvas again, under the name the forms use for key input.</summary>
		public MyCanvas canvas_;
		/// <summary>The game view the form draws on and registers its touch areas with.</summary>
		public appli.surface.GameView view_;

		/// <summary>The dialog pushed by push(text, buttons); its result_ is read once it is closed.</summary>
		public SubForm cw;

		public MyFormBase(int id)
			: base(id)
		{
			this.apdat_ = AppData.getInstance();
			this.gc_ = MyCanvas.getInstance();
			this.formMan_ = FormManager.getInstance();
			this.canvas_ = this.gc_;
			this.view_ = appli.surface.GameView.getInstance();
		}

		public override bool init()
		{
			return true;
		}

		public override bool update()
		{
			return true;
		}

		public override void draw(Graphics g)
		{
		}

		public override bool resume()
		{
			return true;
		}

		public override bool finish()
		{
			return true;
		}

		public override int getTouchValue(int type, int index)
		{
			return -1;
		}

		public override void setTouchValue(int type, int value)
		{
		}

		/// <summary>This form's id: what a form's main() returns to stay current.</summary>
		public int getMyNum()
		{
			return this.id_;
		}

		/// <summary>Whether this form is the top one, the one that gets the input.</summary>
		public bool active()
		{
			return this.formMan_.getTopForm() == this;
		}

		/// <summary>Whether the texts are Japanese.</summary>
		public static bool jp()
		{
			return mySystem.util.Language.japanese();
		}

		/// <summary>
		/// Opens a dialog over this form with the tab-separated buttons; cw holds it, and its
		/// result_ is the chosen button once it is closed.
		/// </summary>
		public bool push(string text, string buttons)
		{
			this.cw = SubForm.makeDialog(text, buttons);
			return this.push(this.cw);
		}

		/// <summary>
		/// Draws a window of w x h with a title band above it (titleWidth wide) and, with
		/// WNDFLAG_BOX, an inner box inset by boxX / boxY with footer pixels below it for a
		/// message. Returns the rectangle, indexed by WNDRET_*.
		/// </summary>
		public int[] drawWindow(Graphics g, int w, int h, string title, int boxX, int boxY, int footer, int titleWidth, int flags)
		{
			int[] r = new int[WNDRET_BOX_END];
			r[WNDRET_TOP] = 120 - h / 2 + TITLE_HEIGHT;
			r[WNDRET_LEFT] = (DISPLAY_WIDTH - w) / 2;
			r[WNDRET_RIGHT] = r[WNDRET_LEFT] + w;
			r[WNDRET_BOTTOM] = r[WNDRET_TOP] + h - TITLE_HEIGHT;
			r[WNDRET_BOX_LEFT] = r[WNDRET_LEFT] + boxX;
			r[WNDRET_BOX_RIGHT] = r[WNDRET_RIGHT] - boxX;
			r[WNDRET_BOX_TOP] = r[WNDRET_TOP] + boxY;
			r[WNDRET_BOX_BOTTOM] = r[WNDRET_BOTTOM] - footer;
			int titleLeft = r[WNDRET_LEFT] + (w - titleWidth) / 2;
			g.setColor(120, 80, 40);
			g.fillRect(titleLeft, r[WNDRET_TOP] - TITLE_HEIGHT, titleWidth, TITLE_HEIGHT);
			g.setColor(255, 255, 255);
			g.drawString(title, titleLeft + titleWidth / 2, r[WNDRET_TOP] - TITLE_HEIGHT, Graphics.ANCHOR_CENTER);
			g.setColor(248, 240, 224);
			g.fillRect(r[WNDRET_LEFT], r[WNDRET_TOP], w, r[WNDRET_BOTTOM] - r[WNDRET_TOP]);
			g.setColor(120, 80, 40);
			g.drawRect(r[WNDRET_LEFT], r[WNDRET_TOP], w, r[WNDRET_BOTTOM] - r[WNDRET_TOP]);
			if ((flags & WNDFLAG_BOX) != 0)
			{
				g.setColor(255, 255, 255);
				g.fillRect(r[WNDRET_BOX_LEFT], r[WNDRET_BOX_TOP], r[WNDRET_BOX_RIGHT] - r[WNDRET_BOX_LEFT], r[WNDRET_BOX_BOTTOM] - r[WNDRET_BOX_TOP]);
				g.setColor(206, 187, 153);
				g.drawRect(r[WNDRET_BOX_LEFT], r[WNDRET_BOX_TOP], r[WNDRET_BOX_RIGHT] - r[WNDRET_BOX_LEFT], r[WNDRET_BOX_BOTTOM] - r[WNDRET_BOX_TOP]);
			}
			return r;
		}

		/// <summary>Text line y of the footer under a box ending at boxBottom.</summary>
		public static int getBoxFooterY(int boxBottom)
		{
			return boxBottom + 3;
		}

		/// <summary>Text with "&lt;n&gt;" replaced by the n-th tab-separated arg.</summary>
		public static string LT(string text, string args)
		{
			return system.BririlinText.LT(text, args);
		}

		/// <summary>Money with thousands separators: 12345 gives "12,345円".</summary>
		public static string YEN(long money)
		{
			return money.ToString("#,0") + "円";
		}

		/// <summary>A layout hint for the text that follows, see TextFormat.</summary>
		public static TextFormat LF(string spec)
		{
			return new TextFormat(spec);
		}
	}
}

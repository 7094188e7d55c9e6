/*
 * Lays out the game view and game pad surfaces on the canvas and draws them with touch effects on
 * top. setup must run first. It creates the singleton once, records whether the screen starts
 * wide, and registers the singleton with the canvas. It then loads both surfaces' resources from a
 * resource archive and adds the two surfaces to the base class list. adjustSurfaceLayout sizes the
 * pad from its mode and scale, gives the view the remaining canvas height, and drops touch effects
 * on any surface whose size changed.
 */
using System;
using mySystem.io;
using mySystem.surface;
using mySystem.ui;
using mySystem.util;
using appli.resource;
using appli.surface;

namespace appli.surface
{
	public class SurfaceManager : mySystem.surface.SurfaceManagerBase
	{
		protected static SurfaceManager instance_;
		public static GameView view_;
		public static GamePad gpad_;

		protected Boolean wide_; //横長と縦長のどちらか

		private SurfaceManager ()
		{
		}

		/** 初期化 */
		public static void setup ()
		{
			// Repeat calls return at once, so the resource load and the surface list additions
			// happen only once.
			if (instance_ != null) {
				return;
			}

			instance_ = new SurfaceManager ();

			bririlin.unity.ui.IApplication app = bririlin.unity.ui.IApplication.getCurrentApp ();

			// When isSide is true the comparison flips, so wide_ becomes true when width is less
			// than height.
			if (!app.isSide ())
				instance_.wide_ = app.getWidth () > app.getHeight (); //横長か？
			else
				instance_.wide_ = app.getWidth () < app.getHeight ();

			MyCanvas.getInstance ().setSurfaceManager (instance_);

			JarInflater ji = null;
			// Load exceptions are caught and ignored, and the surfaces are still added below. The
			// archive is closed in finally either way.
			try {
				ji = new JarInflater (Storage.read (Storage.MEDIA_RESOURCE, false, "system.dat"));
				GameView.load (ji);
				GamePad.load (ji);
			} catch (Exception ) {
			} finally {
				if (ji != null) {
					ji.close ();
				}
				ji = null;
			}

			instance_.surfaceList_.Add (view_ = GameView.getInstance ());
			instance_.surfaceList_.Add (gpad_ = GamePad.getInstance ());
		}

		public override void adjustSurfaceLayout ()
		{
			AppData appdat = AppData.getInstance ();

			MyCanvas canvas = MyCanvas.getInstance ();

			TouchEffectManager tem = TouchEffectManager.getInstance ();

			form.FormManager formManager = form.FormManager.getInstance ();
			bririlin.unity.form.FormBase cform = formManager.getForm (0);

			Boolean firstFrame = gpad_.getHeight () == 0;

			//画面サイズ
			bririlin.unity.ui.IApplication app = bririlin.unity.ui.IApplication.getCurrentApp ();
			int scw = app.getWidth ();
			int sch = app.getHeight ();


			//Canvas集鰍フ幅г搘確サイズ
			int ccw = canvas.getWidth2 ();
			int cch = canvas.getHeight2 ();

			//Canvas集鰍に内容が合わない場合は幅と高さを入れ替え
			if ((!wide_ && (app.isSide () ? scw < sch : scw > sch)) || (wide_ && (app.isSide () ? scw > sch : scw < sch))) {
				int t = scw;
				scw = sch;
				sch = t;
				t = ccw;
				ccw = cch;
				cch = t;
			}

			//スケールの設定　320 基準でちょうど味の誤莉阿任覆ったス
			int scr = app.getScaleRatio ();
			// The pad ratio is 240*scr/100 rescaled to a 320 base. For example, scr 150 gives scr2
			// = 360 and a pad ratio of 36000/320 = 112 after integer division.
			int scr2 = 240 * scr / 100;
			int scr3 = 320;
			view_.setScaleRatio (scr);
			gpad_.setScaleRatio (scr2 * 100 / scr3);

			//UIサーフェス初期化
			int oldViewWidth = view_.getWidth ();
			int oldViewHeight = view_.getHeight ();
			int oldPadWidth = gpad_.getWidth ();
			int oldPadHeight = gpad_.getHeight ();


			int viewScaleRatio = view_.getScaleRatio ();
			int padScaleRatio = gpad_.getScaleRatio ();
			// The view starts as a square 240 units across at its scale ratio, for example 360 by
			// 360 at ratio 150.
			view_.setSize ((240 * viewScaleRatio / 100), (240 * viewScaleRatio / 100));
			gpad_.setSize (view_.getWidth (), cch);

			//サーフェスレイアウト調整
			int pfsiz = GamePad.SIZE_FULL * padScaleRatio / 100;
			int ppsiz = GamePad.SIZE_PLAIN * padScaleRatio / 100;
			int pmsiz = GamePad.SIZE_PLAIN_MIN * padScaleRatio / 100;


			// Full mode takes its full size. Plain mode takes the smaller of the plain size and
			// the height left below the view, so rest 80 with ppsiz 100 gives 80. Any other mode,
			// including overlap, gets height 0.
			var rest = (sch - view_.getHeight ());
			var padmode = gpad_.getMode ();
			var ph = 0;
			if (padmode == GamePad.MODE_FULL) {
				ph = pfsiz;
			} else if (padmode == GamePad.MODE_PLAIN) {
				ph = rest < ppsiz ? rest : ppsiz;
			}
			gpad_.setHeight (ph);


			// The canvas size is read again here, replacing the possibly swapped values from
			// above.
			ccw = canvas.getWidth2 ();
			cch = canvas.getHeight2 ();

			if (padmode == GamePad.MODE_OVERLAP) {
				view_.setSize (ccw, cch);
				view_.setLocation (0, 0);
			} 
			else {
				// Outside the game form the view height is capped at 310 scaled units (465 at
				// ratio 150). The view is centered horizontally and sits just above the pad.
				int maxy = 310 * viewScaleRatio / 100;

				view_.setHeight (cch - ph);
				if (cform.getId() != AppData.FORMID_GAME && view_.getHeight() > maxy) {
					view_.setHeight(maxy);
				}
				view_.setLocation ((ccw - view_.getWidth ()) / 2, cch - (view_.getHeight () + ph));
			}

			gpad_.setSize (ccw, cch);
			gpad_.setLocation ((ccw - gpad_.getWidth ()) / 2, 0);

			// When the view and the pad together are taller than the canvas, the view is pinned to
			// the top instead of starting above it.
			if (view_.getY () < 0) {
				view_.setLocation (view_.getX (), 0);
			}

			//サーフェスサイズ変更に伴いエフェクト削除
			if (oldPadWidth != gpad_.getWidth () || oldPadHeight != gpad_.getHeight ()) {
				tem.removeSurface (gpad_);
			}
			if (oldViewWidth != view_.getWidth () || oldViewHeight != view_.getHeight ()) {
				tem.removeSurface (view_);
			}
		}


		public override void draw (Graphics g)
		{
			MyCanvas c = MyCanvas.getInstance ();
			TouchEffectManager tem = TouchEffectManager.getInstance ();
			// Effects are drawn after the surfaces so they appear on top. They are then advanced
			// one step, which can remove expired ones.
			base.draw (g);
			tem.draw (g);
			tem.frame ();
		}

		public override void drawComponents (Graphics g)
		{
			form.FormManager formManager = form.FormManager.getInstance ();

			// Base components are drawn only when touch ranges are visible, either surface is
			// being touched, and the form manager is not paused.
			if (gpad_.visibleTouchRange_) {
				if (gpad_.isTouch () || view_.isTouch ()) {
					if (!formManager.isPause ()) {
						base.drawComponents (g);
					}
				}
			}
		}
	}
}

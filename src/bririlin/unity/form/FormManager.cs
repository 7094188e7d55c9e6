/*
 * Keeps an ordered stack of FormBase screens, where the last entry is the active one, and moves
 * each form through the modes INIT, PREUPDATE, UPDATE and DRAW. FINISH marks a form for removal.
 * execute runs once per frame: it handles resume, calls finish() on FINISH forms from the top down
 * and init() on INIT forms from the bottom up, and calls update() only on the top form. It then
 * refreshes soft labels and key state and paints through the canvas's surface manager. push, pop,
 * changeCurrentForm and the move methods reorder the stack and set the canvas soft labels from the
 * resulting top form. currentForm_ is set around each form callback so getCurrentForm reports the
 * form being processed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using mySystem.common;
using mySystem.ui;
using mySystem.util;
using mySystem.surface;
using java.lang;

namespace bririlin.unity.form {
	public class FormManager {

		public static readonly int MODE_INIT = 0;
		public static readonly int MODE_PREUPDATE = 1;
		public static readonly int MODE_UPDATE = 2;
		public static readonly int MODE_DRAW = 3;
		public static readonly int MODE_FINISH = 4;

		/// <summary>
		/// Index 0 is the bottom. Last() is the top form, the only one that gets update().
		/// </summary>
		protected List<object> formStack_ = new List<object>();
		protected bool resume_;
		protected bool drawall_ = true;
		protected bool drawskip_;
		protected bool softlabel_ = true;
		protected FormBase loadingForm_;
		protected FormBase printForm_;
		protected System.Threading.Thread th_;
		protected FormBase currentForm_;
		protected bool showTerminationDialog_;
		protected bool termination_;
		protected bool pause_;
		protected bool pauseToast_;
		protected int slowlyContinuous_;
		protected long slowlyRecoverLastTime_;
		protected int slowlyRecoverContinuous_;
		protected bool surfaceChanged_;
		protected long lastGcTime_;
		protected long execGcTime_;
		protected bool requestSynchronize_;
		protected bool synchronizing_;
		protected System.Threading.Thread thread_;
		protected bool serviceUpdate_;
		protected bool lastVisibleActivity_ = true;
		protected bool lastKeyguard_;

		protected FormManager(){
		}

		public FormBase getForm(int index) {
			return (FormBase)formStack_[index];
		}

		public int getFormIndex(FormBase form) {
			return formStack_.IndexOf(form);
		}

		/// <summary>
		/// Marks every other form FINISH. A new form is pushed, which resets it to INIT. A form
		/// already on the stack is moved to the top with its mode kept, and its labels are applied.
		/// After termination this returns true without changes.
		/// </summary>
		public bool changeCurrentForm(FormBase form) {
			if(termination_) {
				return true;
			}
			bool isSync = false;
			if(isSync) {
				beginSynchronize();
			}
			try {
				int formIndex = formStack_.IndexOf(form);
				if(formIndex != -1) {
					formStack_.RemoveAt(formIndex);
				}
				for(int index = 0; index < formStack_.Count; index++) {
					FormBase loopForm = (FormBase)formStack_[index];
					loopForm.formProcMode_ = MODE_FINISH;
				}
				if(formIndex == -1) {
					push(form);
				} else {
					formStack_.Add(form);
					MyCanvas canvas = MyCanvas.getInstance();
					canvas.setSoftLabel(form.leftSoftLabel_, form.rightSoftLabel_);
				}
				return true;
			} finally {
				if(isSync) {
					endSynchronize();
				}
			}
		}

		public bool push(FormBase form) {
			return push(null,form);
		}

		public bool push(FormBase position,FormBase form) {
			return push(position, form, false);
		}

		/// <summary>
		/// A form already on the stack is removed first and keeps its mode; a new form is reset to
		/// INIT. position is used only if it is in the stack and in an active mode. With before, an
		/// unusable position inserts at the bottom; otherwise the form goes just above position, or
		/// on top. For example, with [A,B] and A updating, push(A, C) gives [A,C,B], and B's labels
		/// still apply.
		/// </summary>
		public bool push(FormBase position,FormBase form,bool before) {
			if(termination_) {
				return true;
			}
			bool isSync = false;
			if(isSync) {
				beginSynchronize();
			}
			try {
				int formIndex = formStack_.IndexOf(form);
				if(formIndex != -1){
					formStack_.RemoveAt(formIndex);
				}
				int posIndex = -1;
				if(position != null && position.formProcMode_ != MODE_INIT && position.formProcMode_ != MODE_FINISH) {
					posIndex = formStack_.IndexOf(position);
				}
				if(formIndex == -1) {
					form.formProcMode_ = MODE_INIT;
				}
				if (before) {
					if (posIndex == -1) {
						posIndex = 0;
					}
					formStack_.Insert(posIndex,form);
				} else if (posIndex != -1){
					formStack_.Insert(posIndex + 1,form);
				} else {
					formStack_.Add(form);
				}
				drawAllForms();
				MyCanvas canvas = MyCanvas.getInstance();
				// Labels are blanked when this is the only form or the bottom form is finishing,
				// then set from the top form.
				if(formStack_.Count == 1 || ((FormBase)formStack_.First()).formProcMode_ == MODE_FINISH) {
					canvas.setSoftLabel(string.Empty, string.Empty);
				}
				FormBase lastForm = getTopForm();
				canvas.setSoftLabel(lastForm.leftSoftLabel_, lastForm.rightSoftLabel_);
				form.formManager_ = this;
			} finally {
				if(isSync) {
					endSynchronize();
				}
			}
			return true;
		}

		public bool pop() {
			return pop(null);
		}

		/// <summary>
		/// Only marks the form FINISH; execute removes it once finish() returns true. The default
		/// is the top form. The highest form that is not finishing supplies the labels, and if it
		/// was in DRAW it goes back to PREUPDATE so it updates again next frame.
		/// </summary>
		public bool pop(FormBase form) {
			if(this.formStack_.Count == 0) {
				return true;
			}
			bool isSync = false;
			if(isSync) {
				beginSynchronize();
			}
			try {
				if(form == null) {
					form = (FormBase)formStack_.Last();
				}
				form.formProcMode_ = MODE_FINISH;
				drawAllForms();
				if(formStack_.Count > 1) {
					MyCanvas canvas = MyCanvas.getInstance();
					for(int index = formStack_.Count - 1;index >= 0;index--) {
						form = (FormBase)formStack_[index];
						if(form.formProcMode_ == MODE_FINISH) {
							continue;
						}
						canvas.setSoftLabel(form.leftSoftLabel_, form.rightSoftLabel_);
						if(form.formProcMode_ == MODE_DRAW){
							form.formProcMode_ = MODE_PREUPDATE;
						}
						break;
					}
				}
			} finally {
				if(isSync) {
					endSynchronize();
				}
			}
			return true;
		}
		
		private int frame = 0;
		public bool execute() {
			frame++;
			try {
				MyCanvas canvas = MyCanvas.getInstance();
        bririlin.unity.ui.IApplication app = bririlin.unity.ui.IApplication.getCurrentApp();
				mySystem.ui.Graphics graphics = canvas.getGraphics();
				// Drawing lists are cleared before any early return, so a skipped frame leaves
				// nothing queued from the last one.
				graphics.clearDrawingInfoList();
				appli.resource.AppData.offScreenGra.clearDrawingInfoList();
				if(formStack_.Count == 0) {
					return true;
				}
				if(app.isTermination()) {
					formStack_.Clear();
					return true;
				}
				mySystem.surface.SurfaceManagerBase surfaceManager = canvas.getSurfaceManager();
				// While resuming, only the top form's resume() runs, once per frame, and false is
				// returned until it reports true.
				if(resume_) {
					FormBase topForm = (FormBase)formStack_.Last();
					try {
						currentForm_ = topForm;
						if(topForm.resume()) {
							resume_ = false;
						}
					} finally {
						currentForm_ = null;
					}
					return false;
				}
				// Walking downward keeps RemoveAt from shifting unvisited entries. A form is
				// removed only if finish() returns true and it did not change its own mode. Touch
				// components and the key buffer are cleared for every finishing form each frame,
				// even when finish() is not yet done.
				for(int index = formStack_.Count - 1 ;index >= 0;index--) {
					FormBase form = (FormBase)formStack_[index];
					if(form.formProcMode_ == MODE_FINISH) {
						try {
							currentForm_ = form;
							if(form.finish() && form.formProcMode_ == MODE_FINISH) {
								formStack_.RemoveAt(index);
							}
						} finally {
							currentForm_ = null;
						}
						if(surfaceManager != null) {
							List<SurfaceBase> list = surfaceManager.getSurfaceList();
							for(int loop = 0;loop < list.Count;loop++) {
								SurfaceBase surface = list[loop];
								if(surface.isGameSurface()) {
									surface.clearTouchComponent();
								}
							}
						}
						canvas.clearKeyBuffer();
					}
				}
				// init() may take several frames. The form advances to PREUPDATE only when init()
				// returns true and left its mode at INIT.
				for(int index = 0;index < formStack_.Count;index++) {
					FormBase form = (FormBase)formStack_[index];
					if(form.formProcMode_ == MODE_INIT) {
						try {
							currentForm_ = form;
							if(form.init() && form.formProcMode_ == MODE_INIT) {
								form.formProcMode_ = MODE_PREUPDATE;
							}
						} finally {
							currentForm_ = null;
						}
						if(surfaceManager != null) {
							List<SurfaceBase> list = surfaceManager.getSurfaceList();
							for(int loop = 0;loop < list.Count;loop++) {
								SurfaceBase surface = list[loop];
								if(surface.isGameSurface()) {
									surface.clearTouchComponent();
								}
							}
						}
						canvas.clearKeyBuffer();
					}
				}
				// Any loading form is finished and dropped once the frame's init pass has run.
				if(loadingForm_ != null) {
					setLoadingForm(null);
				}
				if(app.isTermination()) {
					formStack_.Clear();
					return true;
				}
				// The dialog is shown once per request. On yes, termination_ turns push and
				// changeCurrentForm into no-ops and every form is marked FINISH.
				if(showTerminationDialog_) {
					showTerminationDialog_ = false;
					if(doTerminationDialog()) {
						termination_ = true;
						removeAllForms();
						return true;
					}
				}
				if(surfaceManager != null) {
					surfaceManager.doEvents();
				}
				// While paused, nothing updates but drawing continues. Lower forms have
				// continuousUpdate_ reset, while the top form counts its consecutive update
				// frames. update() returning true moves the form to DRAW unless update() changed
				// the mode.
				if(!pause_ && formStack_.Count > 0) {
					for(int index = 0; index < formStack_.Count - 1; index++) {
						FormBase form = (FormBase)formStack_[index];
						form.continuousUpdate_ = 0;
					}
					FormBase lastForm = (FormBase)formStack_.Last();
					if(lastForm.formProcMode_ == MODE_PREUPDATE) {
						preUpdate();
						lastForm.formProcMode_ = MODE_UPDATE;
					}
					if(lastForm.formProcMode_ == MODE_UPDATE) {
						try {
							currentForm_ = lastForm;
							if(lastForm.update() ) {
								if(lastForm.formProcMode_ == MODE_UPDATE)
									lastForm.formProcMode_ = MODE_DRAW;
							}
						} finally {
							currentForm_ = null;
						}
						lastForm.continuousUpdate_++;
					}
				}
				// Key state is decided after update(), so update() reads the state sampled in the
				// previous frame.
				updated();
				serviceUpdate_ = false;
				preDraw();
				if(Config.COUNT_ENABLE) {
					Config.drawImageCount_ = 0;
					Config.drawStringCount_ = 0;
					Config.drawShapeCount_ = 0;
					Config.drawImageArea_ = 0;
					Config.drawSourceImageArea_ = 0;
					Config.checkCount_ = (Config.checkCount_ + 1) % System.Int32.MaxValue;
				}
				if(surfaceManager != null) {
					surfaceManager.clearTouchComponent();
				}
				// drawskip_, set by moveToTop and moveToDown, skips painting for one frame and is
				// reset below.
				if(drawskip_ == false) {
					if(surfaceManager != null) {
						surfaceManager.adjustSurfaceLayout();
					}
					long nowtime1 = java.lang.System.currentTimeMillis();
					graphics = canvas.beginPaint();
					if(graphics != null) {
						graphics.resetRender();
						canvas.initSystemGraphics(graphics);
						if(surfaceChanged_) {
							drawAllForms();
							surfaceChanged_ = false;
						}
						if(surfaceManager != null) {
							surfaceManager.beginTouchRegist(graphics);
						}
						if(surfaceManager != null) {
							surfaceManager.draw(graphics);
						}
						if(this.printForm_ != null) {
							drawPrintForm(graphics);
						}
						if(surfaceManager != null) {
							surfaceManager.endTouchRegist(graphics);
						}
						if(surfaceManager != null) {
							surfaceManager.drawComponents(graphics);
						}
						canvas.endPaint();
						long nowtime2 = java.lang.System.currentTimeMillis();
						long takentime = nowtime2 - nowtime1;
						// A paint under 100 ms resets slowlyRecoverContinuous_.
						if(takentime < 100) {
							slowlyRecoverContinuous_ = 0;
						}
					}
				}
				// Returning the active top form to PREUPDATE makes preUpdate and update run again
				// every frame.
				FormBase currentForm = getTopForm();
				if(currentForm != null && currentForm.formProcMode_ != MODE_INIT && currentForm.formProcMode_ != MODE_FINISH) {
					currentForm.formProcMode_ = MODE_PREUPDATE;
				}
				drawskip_ = false;
				drawn();
				if(app.isTermination()) {
					formStack_.Clear();
				}
				return true;
			} catch(System.Exception e) {
				throw e;
			} finally {
			}
		}

		/// <summary>
		/// Returns true only when the user picks yes; subclasses can override it.
		/// </summary>
		protected virtual bool doTerminationDialog() {
			Dialog dialog = new Dialog(Dialog.DIALOG_YESNO,"確認");
			dialog.setText("ゲームを終了します");
			if (dialog.show() == Dialog.BUTTON_YES) {
				return true;
			}
			return false;
		}

		/// <summary>
		/// The next execute calls resume() on the top form instead of the normal cycle. Input is
		/// cleared so presses made before resuming are ignored.
		/// </summary>
		public void resume() {
			resume_ = true;
			MyCanvas canvas = MyCanvas.getInstance();
			mySystem.surface.SurfaceManagerBase surfaceManager = canvas.getSurfaceManager();
			if(surfaceManager != null) {
				surfaceManager.clearTouchComponent();
			}
			canvas.clearKeyBuffer();
		}

		public void drawAllForms() {
			drawAllForms(false);
		}

		/// <summary>
		/// Makes the next draw() paint every form instead of only the top one; draw() clears the
		/// flag again.
		/// </summary>
		public void drawAllForms(bool flush) {
			drawall_=true;
		}

		public void drawSkip() {
			drawskip_ = true;
		}

		protected void preUpdate() {
		}

		/// <summary>
		/// Soft labels are applied unless a move this frame cleared softlabel_. That suppression
		/// lasts one frame because the flag is restored here.
		/// </summary>
		protected virtual void updated() {
			MyCanvas canvas = MyCanvas.getInstance();
			if(softlabel_) {
				canvas.updateSoftLabel();
			}
			softlabel_ = true;
			MyCanvas.backLight(true);
			canvas.decideKeyState();
		}

		protected void preDraw() {

		}

		protected void drawn() {

		}

		public int getFormsNum() {
			return formStack_.Count;
		}
		public FormBase getTopForm() {
			if(formStack_.Count == 0) {
				return null;
			}
			return (FormBase)formStack_.Last();
		}
				
		public bool removeAllForms() {
			for(int i = 0;i < formStack_.Count;i++) {
				FormBase form = (FormBase)formStack_[i];
				form.formProcMode_ = MODE_FINISH;
			}
			return true;
		}

		public FormBase getCurrentForm() {
			if(currentForm_ == null) {
				return getTopForm();
			}
			return currentForm_;
		}

		public void moveToTop(FormBase form) {
			formStack_.Remove(form);
			formStack_.Add(form);
			MyCanvas canvas = MyCanvas.getInstance();
			canvas.setSoftLabel(form.leftSoftLabel_, form.rightSoftLabel_);
			drawSkip();
			drawAllForms();
			softlabel_ = false;
		}
		
		/// <summary>
		/// Sends the form to the bottom and takes the labels from the new top form.
		/// </summary>
		public void moveToDown(FormBase form) {
			formStack_.Remove(form);
			formStack_.Insert(0, form);
			MyCanvas canvas = MyCanvas.getInstance();
			form = (FormBase)formStack_.Last();
			canvas.setSoftLabel(form.leftSoftLabel_, form.rightSoftLabel_);
			drawSkip();
			drawAllForms();
			softlabel_ = false;
		}

		/// <summary>
		/// The previous loading form is finished only when th_ is null. Errors from finish() and
		/// init() are swallowed. Passing null just ends the current one.
		/// </summary>
		public void setLoadingForm(FormBase form) {
			if(th_ == null && loadingForm_ != null) {
				try {
					loadingForm_.finish();
				}catch(System.Exception e){;}
			}
			loadingForm_ = form;
			if(loadingForm_ == null) {
				return;
			}
			try {
				loadingForm_.init();
			} catch(System.Exception e) {
			}
		}

		/// <summary>
		/// Unlike setLoadingForm, exceptions from finish() and init() propagate. The form is
		/// painted after the surfaces with the origin reset and no clip.
		/// </summary>
		public void setPrintForm(FormBase form) {
			if(printForm_ != null) {
				printForm_.finish();
			}
			printForm_ = form;
			if(printForm_ != null) {
				printForm_.init();
			}
		}
		
		private void drawPrintForm(Graphics g) {
			g.setOrigin(0,0);
			g.clearClip();
			try {
				printForm_.draw(g);
			} catch(System.Exception e) {;}
		}
		
		public bool checkUsable(FormBase form) {
			return !(form.formProcMode_ == MODE_FINISH);
		}

		/// <summary>
		/// Forms still in INIT are not drawn. Exceptions stop the loop and are logged only when
		/// Config.PRINT is set.
		/// </summary>
		public void draw(Graphics g) {
			try {
				for(int index = 0; index < this.formStack_.Count; index++) {
					FormBase form = (FormBase)formStack_[index];
					if(drawall_ == false) {
						if(index != (formStack_.Count -1 )) {
							continue;
						}
					}
					try {
						currentForm_ = form;
						if(form.formProcMode_ != MODE_INIT) {
							form.draw(g);							
						}
					} finally {
						currentForm_ = null;
					}
				}
			} catch(System.Exception e) {
				if(Config.PRINT) {
					Log.println(e);
				}
			}
			drawall_ = false;
		}

		public void showTerminationDialog() {
			showTerminationDialog_ = true;
		}

		public bool checkShowTerminationDialog() {
			return showTerminationDialog_;
		}
		
		/// <summary>
		/// pauseToast_ is set the first time pausing happens and is not cleared here.
		/// </summary>
		public void setPause(bool b) {
			pause_ = b;
			if(pause_ && !pauseToast_) {
        bririlin.unity.ui.IApplication app = bririlin.unity.ui.IApplication.getCurrentApp();
				pauseToast_ = true;
			}
		}
		
		public bool isPause() {
			return pause_;
		}
		
		public void surfaceChanged() {
			surfaceChanged_ = true;
		}
		
		/// <summary>
		/// Waits, polling every millisecond, until no other synchronisation is pending. It then
		/// raises the request and waits until synchronizing_ becomes true. endSynchronize lowers
		/// the request.
		/// </summary>
		private void beginSynchronize() {
			while(requestSynchronize_ || synchronizing_) {
				try {
					System.Threading.Thread.Sleep(1);
				}catch(System.Exception e) {;}
			}
			synchronizing_ = false;
			requestSynchronize_ = true;
			while(!synchronizing_) {
				try {
					System.Threading.Thread.Sleep(1);
				}catch(System.Exception e) {;}
			}
		}
		
		private void endSynchronize() {
			requestSynchronize_ = false;
		}
	}
}

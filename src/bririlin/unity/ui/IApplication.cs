/*
 * Abstract Unity base for the application. Awake records the device model, and Start turns vsync
 * off, caps the frame rate at 20, creates the asset manager and then calls the subclass start.
 * Update calls main every frame. A subclass registers itself through init for getCurrentApp.
 * dispatchKeyEvent maps the Android back key onto whichever soft key carries a back label.
 */
using UnityEngine;
using System;

namespace bririlin.unity.ui {
public abstract class IApplication : MonoBehaviour {
  public static readonly int LAUNCH_BROWSER = 1;
  public static readonly int LAUNCH_VERSIONUP = 2;
  // instance
  private static IApplication instance_ = null;
  private mySystem.res.AssetManager assetManager_ = null;	
  protected static string platform_ = null;
  protected bool termination_ = false;

  /// <summary>
  /// Until a subclass calls this, getCurrentApp returns null.
  /// </summary>
  protected void init(IApplication app) {
    instance_ = app;
  }
  public static IApplication getCurrentApp() {
    return instance_;
  }
  protected abstract void start();
  protected abstract void main();
  public abstract form.FormManager getFormManager();
	
  public string getSourceURL() {
	return "http://games.example/appli/fishAction/bin";	
  }

  //-----------
  // unity.3d
  //-----------
  void Awake () {
    platform_ = SystemInfo.deviceModel;
    mySystem.util.Log.println("cpu=" + SystemInfo.processorType);
  }
	
  /// <summary>
  /// The frame-rate cap works only with vSyncCount 0. The asset manager exists before start(), so
  /// the subclass can use getAssets there.
  /// </summary>
  protected virtual void Start () {
    QualitySettings.vSyncCount = 0;
    Application.targetFrameRate = 20;
    assetManager_ = new mySystem.res.AssetManager();
    start();
  }
	
  void Update () {
    mySystem.ui.MyCanvas canvas = mySystem.ui.MyCanvas.getInstance();
    main();
  }

  //------
  // etc 
  //------
  public void launch(int target, string[] args) {
    if(target == LAUNCH_BROWSER) {
      Application.OpenURL(args[0]);
    } else if(target == LAUNCH_VERSIONUP) {
    }
  }
	
  /// <summary>
  /// Sets the flag first, so repeated calls quit only once.
  /// </summary>
  public void terminate()
  {
    if(termination_) return;
    termination_ = true;
    Application.Quit();
  }

  public mySystem.res.AssetManager getAssets() 
  {
    return assetManager_;
  } 

  public static string getProperty(string key) {
    return platform_;
  }

  /// <summary>
  /// Percent scale of the shorter screen side against 240; e.g. 1080x1920 gives 450.
  /// </summary>
  public int getScaleRatio()
  {
    int w = Screen.width;
    int h = Screen.height;
    int ratio = 0;
    if(w < h) {
      ratio = (w * 100) / 240;
    } else {
      ratio = (h * 100) / 240;
    }

    return ratio;
  }

  /// <summary>
  /// Repeats are ignored. On press, the left soft key is checked before the right; if neither shows
  /// a back label, the termination dialog opens. Release mirrors press but never opens the dialog.
  /// The method returns true for every event.
  /// </summary>
  public bool dispatchKeyEvent(android.view.KeyEvent ev)
  {
    if(ev.getAction() == android.view.KeyEvent.ACTION_DOWN && ev.getRepeatCount() == 0) {
      mySystem.ui.MyCanvas canvas = mySystem.ui.MyCanvas.getInstance();

      switch(ev.getKeyCode()) {
      case android.view.KeyEvent.KEYCODE_BACK:
        if(isTermination()) return true;
        if(canvas.getSoftLabelL() != null && (canvas.getSoftLabelL().Equals("戻る") || 
                                              canvas.getSoftLabelL().Equals("Back",StringComparison.OrdinalIgnoreCase))) {
          canvas.keyDown(mySystem.ui.MyCanvas.KEY_SOFT_1);
        } else if(canvas.getSoftLabelR() != null && (canvas.getSoftLabelR().Equals("戻る") || 
                                                     canvas.getSoftLabelR().Equals("Back",StringComparison.OrdinalIgnoreCase))) {
          canvas.keyDown(mySystem.ui.MyCanvas.KEY_SOFT_2);
        } else {
          if(getFormManager() != null) {
            getFormManager().showTerminationDialog();
          }
        }
        return true;
      }
    } else if(ev.getAction() == android.view.KeyEvent.ACTION_UP && ev.getRepeatCount() == 0) {
      mySystem.ui.MyCanvas canvas = mySystem.ui.MyCanvas.getInstance();
			
      switch(ev.getKeyCode()) {
      case android.view.KeyEvent.KEYCODE_BACK:
        if(isTermination()) return true;
        if(canvas.getSoftLabelL() != null && (canvas.getSoftLabelL().Equals("戻る") || 
                                              canvas.getSoftLabelL().Equals("Back",StringComparison.OrdinalIgnoreCase))) {
          canvas.keyUp(mySystem.ui.MyCanvas.KEY_SOFT_1);
        } else if(canvas.getSoftLabelR() != null && (canvas.getSoftLabelR().Equals("戻る") || 
                                                     canvas.getSoftLabelR().Equals("Back",StringComparison.OrdinalIgnoreCase))) {
          canvas.keyUp(mySystem.ui.MyCanvas.KEY_SOFT_2);
        }
        return true;
      }
    }
    return true;
  }

  public bool isTermination() {
    return termination_;
  }

  public bool isSide() {
    return false;
  }

  public int getWidth() {
    return Screen.width;
  }

  public int getHeight() {
    return Screen.height;
  }

  /// <summary>
  /// Blocks the calling thread; on Unity's main thread it stalls the frame.
  /// </summary>
  public static void sleep(int ms) {
    System.Threading.Thread.Sleep(ms);
  }

  public bool focus() {
    return true;
  }
}
}

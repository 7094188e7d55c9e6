/*
 * Sizes and letterboxes the camera for a 240-unit-wide virtual screen, and handles touch pinch
 * zoom and mouse-drag panning. Each frame it also measures frames per second. OnGUI shows the FPS
 * and memory use while the form manager is not paused, and draws queued toasts one at a time.
 * toastList_ is static and created in Awake, so addToast works only after an instance has woken.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using android.widget;

public class MyCamera : MonoBehaviour
{
  public float perspectiveZoomSpeed = 0.5f;
  public float orthoZoomSpeed = 0.5f;
  public const float PixelToUnits = 100f;
  public static float BaseScreenWidth = 240f;
  /// <summary>
  /// Evaluated once at class initialisation. Example: on a 1080x1920 screen, 1920 / (1080 / 240) =
  /// 426.67.
  /// </summary>
  public static float BaseScreenHeight = Screen.height / (Screen.width / BaseScreenWidth);

  private float baseOrthographicSize_;
  private double lastInterval = 0.0d;
  private double updateInterval = 1;
  private float frames = 0.0f;
  private float fps = 0.0f;

  private float pinchLength_;
  private Vector2 center_;

  private static List<Toast> toastList_;

  private void Awake()
  {
    Camera cam = this.gameObject.GetComponent<Camera>();
    // Half the virtual height in world units, e.g. 426.67 / 100 / 2 ≈ 2.13.
    cam.orthographicSize   = BaseScreenHeight / PixelToUnits / 2;
    float screenAspect     = BaseScreenHeight / BaseScreenWidth;
    float deviceAspect     = (float)Screen.height / (float)Screen.width;

    // Keeps the virtual aspect by shrinking one viewport side and centring it. Example:
    // screenAspect 2.0 against deviceAspect 1.5 gives width 0.75 at x 0.125.
    if(screenAspect > deviceAspect) {
      float width = deviceAspect / screenAspect;
      cam.rect = new Rect((1 - width) * 0.5f, 0f, width, 1f);
    } else {
      float height = screenAspect / deviceAspect;
      cam.rect = new Rect(0f, (1f - height) * 0.5f, 1f, height);
    }

    // Nothing is cleared, so whatever was drawn before stays under the areas this camera does not
    // paint.
    cam.clearFlags = CameraClearFlags.Nothing;
    toastList_ = new List<Toast>();
  }

  private void Start()
  {
    lastInterval = Time.realtimeSinceStartup;
    frames = 0;
  }

  void Update()
  {
    if(Input.touchCount  == 2) {
      Touch touchOne = Input.GetTouch(0);
      Touch touchTwo = Input.GetTouch(1);

      Vector2 prevTouchOnePos = touchOne.position - touchOne.deltaPosition;
      Vector2 prevTouchTwoPos = touchTwo.position - touchTwo.deltaPosition;

      float preTouchDeltaMag = (prevTouchOnePos - prevTouchTwoPos).magnitude;
      float touchDeltaMag = (touchOne.position - touchTwo.position).magnitude;

      float deltaMagnitudeDiff = preTouchDeltaMag - touchDeltaMag;

      // Ratio of the current finger gap to the previous one, above 1 when the fingers spread.
      // Example: a gap going from 100 to 125 px gives 1.25, and an orthographic size of 2.0
      // becomes 1.6.
      float magnitudeAcceleration = touchDeltaMag / preTouchDeltaMag;
        
      if(camera.isOrthoGraphic) {
        camera.orthographicSize /= magnitudeAcceleration;
        center_ = camera.ScreenToWorldPoint(new Vector2(Screen.width / 2, Screen.height / 2));

        Vector2 c = new Vector2(this.camera.transform.localPosition.x, this.camera.transform.localPosition.y);
        Vector2 diff = center_ - c;

        // With a ratio of 1.25 the factor is -0.25, so subtracting diff moves the camera a quarter
        // of the way toward center_.
        magnitudeAcceleration = 1 - magnitudeAcceleration;
        diff *= magnitudeAcceleration;
        
        camera.transform.localPosition -= new Vector3(diff.x, diff.y, 0);
      } else {
        // Pinching the fingers together makes deltaMagnitudeDiff positive and widens the view; the
        // clamp keeps the field of view within 0.1 to 179.9 degrees.
        camera.fieldOfView += deltaMagnitudeDiff * perspectiveZoomSpeed;
        camera.fieldOfView = Mathf.Clamp(camera.fieldOfView, 0.1f, 179.9f);
      }
    }
    
    if(Input.GetMouseButtonDown(0)) {
      StartCoroutine(CameraDragEvent());
    }

    //fps表示
    frames++;
    float f = Time.realtimeSinceStartup;
    // Recomputed once more than updateInterval (1 s) has passed; e.g. 21 frames over 1.05 s gives
    // 20.0.
    if(f > lastInterval + updateInterval) {
      fps = frames / (float)(f - lastInterval);
      frames = 0;
      lastInterval = f;
    }

  }

  /// <summary>
  /// Runs while button 0 is held and moves the transform by the negated world offset from the press
  /// point. It stops when a second touch appears, leaving that gesture to the pinch code in Update.
  /// </summary>
  IEnumerator CameraDragEvent() 
  {
    Camera camera = Camera.main;

    Vector2 prevPosition = camera.ScreenToWorldPoint(Input.mousePosition);
    Vector2 curPosition = camera.ScreenToWorldPoint(Input.mousePosition);

    Vector3 prevMousePosition = Input.mousePosition;
    Vector3 curMousePosition = Input.mousePosition;

    while(Input.GetMouseButton(0)) {
      if(Input.touchCount > 1) {
        break;
      }
      curMousePosition = Input.mousePosition;
      if(prevMousePosition != curMousePosition) {
        curPosition = camera.ScreenToWorldPoint(curMousePosition);
        Vector2 posDiff = curPosition - prevPosition;
        Vector3 posDiff3 = new Vector3(posDiff.x, posDiff.y, 0f);

        transform.localPosition += -posDiff3;

      }
      prevMousePosition = curMousePosition;
      yield return null; 
    }      
  }

  private void OnGUI()
  {
    form.FormManager fm = form.FormManager.getInstance();
    if(fm != null && !fm.isPause()) {
      mySystem.Runtime runtime = mySystem.Runtime.getRuntime();
      GUI.Label(new Rect(3,1, PixelToUnits, 20), fps.ToString("0.0"));
      // Shows used memory (total minus free), then total.
      GUI.Label(new Rect(3,13, PixelToUnits, 20), "" + (runtime.totalMemory() - runtime.freeMemory()) + "/" + runtime.totalMemory());
    }

    // Only the head of the queue is drawn; once it stops showing it is dropped, and the next toast
    // draws on a later OnGUI call.
    if(toastList_.Count > 0) {
      Toast t = toastList_[0];
      if(t.isShown()) {
        t.draw();
      } else {
        toastList_.RemoveAt(0);
      }
    }
  }

  public static void addToast(Toast toast)
  {
    toastList_.Add(toast);
  }
}

// Unity engine stand-in: time, input, screen, application, vibration, debug log, resources and scene loading.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public static class Time
	{
		public const float Step = 1f / 60f;
		public static int frameCount { get; private set; }
		public static float time { get; private set; }
		public static float timeScale { get; set; } = 1f;
		public static float deltaTime { get { return Step * timeScale; } }
		public static float fixedDeltaTime { get { return Step * timeScale; } }
		public static float realtimeSinceStartup { get { return frameCount * Step; } }
		internal static void Advance() { frameCount++; time += deltaTime; }
		internal static void Reset() { frameCount = 0; time = 0; timeScale = 1f; }
	}

	public static class Screen
	{
		public static int width { get; set; } = 640;
		public static int height { get; set; } = 1136;
	}

	// Fed by the host before each frame: mouse (screen pixels, y up), touches and keys.
	public static class Input
	{
		static readonly HashSet<KeyCode> held_ = new HashSet<KeyCode>(), down_ = new HashSet<KeyCode>(), up_ = new HashSet<KeyCode>();
		static readonly bool[] button_ = new bool[3], buttonDown_ = new bool[3], buttonUp_ = new bool[3];
		static readonly List<Touch> touches_ = new List<Touch>();
		public static Vector3 mousePosition { get; set; }

		public static bool GetMouseButton(int b) { return button_[b]; }
		public static bool GetMouseButtonDown(int b) { return buttonDown_[b]; }
		public static bool GetMouseButtonUp(int b) { return buttonUp_[b]; }
		public static bool GetKey(KeyCode k) { return held_.Contains(k); }
		public static bool GetKeyDown(KeyCode k) { return down_.Contains(k); }
		public static bool GetKeyUp(KeyCode k) { return up_.Contains(k); }
		public static int touchCount { get { return touches_.Count; } }
		public static Touch[] touches { get { return touches_.ToArray(); } }
		public static Touch GetTouch(int i) { return touches_[i]; }

		public static void PressMouse(Vector3 pos) { mousePosition = pos; button_[0] = buttonDown_[0] = true; SetTouch(pos, TouchPhase.Began); }
		public static void MoveMouse(Vector3 pos)
		{
			Vector3 last = mousePosition;
			mousePosition = pos;
			if (button_[0]) SetTouch(pos, TouchPhase.Moved, (Vector2)(pos - last));
		}
		public static void ReleaseMouse(Vector3 pos) { mousePosition = pos; button_[0] = false; buttonUp_[0] = true; SetTouch(pos, TouchPhase.Ended); }
		// Another finger than the first (which the mouse follows): a touch only, as a phone reports it.
		public static void PressTouch(int finger, Vector3 pos) { SetTouch(pos, TouchPhase.Began, default(Vector2), finger); }
		public static void MoveTouch(int finger, Vector3 pos) { SetTouch(pos, TouchPhase.Moved, (Vector2)pos - touches_.Find(t => t.fingerId == finger).position, finger); }
		public static void ReleaseTouch(int finger, Vector3 pos) { SetTouch(pos, TouchPhase.Ended, default(Vector2), finger); }
		public static void PressKey(KeyCode k) { held_.Add(k); down_.Add(k); }
		public static void ReleaseKey(KeyCode k) { if (held_.Remove(k)) up_.Add(k); }

		static void SetTouch(Vector3 pos, TouchPhase phase, Vector2 delta = default(Vector2), int finger = 0)
		{
			Touch t = new Touch();
			t.position = pos; t.phase = phase; t.deltaPosition = delta; t.fingerId = finger; t.tapCount = 1;
			int i = touches_.FindIndex(o => o.fingerId == finger);
			if (i < 0) touches_.Add(t); else touches_[i] = t;
		}

		internal static void EndFrame()
		{
			down_.Clear(); up_.Clear();
			for (int i = 0; i < 3; i++) buttonDown_[i] = buttonUp_[i] = false;
			touches_.RemoveAll(t => t.phase == TouchPhase.Ended);
			for (int i = 0; i < touches_.Count; i++)
			{
				Touch t = touches_[i];
				t.phase = TouchPhase.Stationary; t.deltaPosition = Vector2.zero; touches_[i] = t;
			}
		}
		internal static void Reset() { EndFrame(); TouchScreenKeyboard.Reset(); held_.Clear(); touches_.Clear(); button_[0] = button_[1] = button_[2] = false; }
	}

	// The phone's on-screen keyboard: Open shows it over the game with the text to edit; the host
	// types into the open one and presses its Done button (Type).
	public class TouchScreenKeyboard
	{
		public enum Status { Visible, Done, Canceled, LostFocus }
		static TouchScreenKeyboard open_;
		public string text { get; set; }
		public Status status { get; private set; }
		public bool active { get { return status == Status.Visible; } }

		public static TouchScreenKeyboard Open(string text)
		{
			open_ = new TouchScreenKeyboard { text = text ?? "", status = Status.Visible };
			return open_;
		}

		// The player types text in place of what the open keyboard holds, and presses Done.
		public static bool Type(string text)
		{
			if (open_ == null || open_.status != Status.Visible) return false;
			open_.text = text;
			open_.status = Status.Done;
			open_ = null;
			return true;
		}

		// For the host's screen dump: the text of the open keyboard, or null.
		public static string OpenText { get { return open_ == null ? null : open_.text; } }

		internal static void Reset() { open_ = null; }
	}

	public static class Application
	{
		public static int targetFrameRate { get; set; } = -1;
		public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
		public static string persistentDataPath { get { Directory.CreateDirectory(EngineHost.DataPath); return EngineHost.DataPath; } }
		public static void OpenURL(string url) { Debug.Log("OpenURL " + url); }
		public static void Quit() { EngineHost.QuitRequested = true; Debug.Log("Application.Quit"); }
		public static void CaptureScreenshot(string filename) { Debug.Log("CaptureScreenshot " + filename); }
	}

	// No vibrator: the call is logged.
	public static class Handheld
	{
		public static void Vibrate() { Debug.Log("Handheld.Vibrate"); }
	}

	public static class Debug
	{
		public static void Log(object message) { EngineHost.LogSink("" + message); }
		public static void LogWarning(object message) { EngineHost.LogSink("[warning] " + message); }
		public static void LogError(object message) { EngineHost.LogSink("[error] " + message); }
	}

	// Text assets come from files under EngineHost.ResourcesRoot, prefabs from the host's table;
	// images and sounds are missing art: blank placeholders named after their path.
	public static class Resources
	{
		static readonly string[] TextExt = { ".txt", ".bytes", ".csv", ".json", ".xml", "" };

		public static Object Load(string path) { return Load(path, null); }
		public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }
		public static Object Load(string path, Type type)
		{
			Object o = EngineHost.LoadAsset(path);
			if (o != null) return o;
			if (type == null || type == typeof(TextAsset))
				foreach (string ext in TextExt)
				{
					string f = Path.Combine(EngineHost.ResourcesRoot, path + ext);
					if (File.Exists(f)) return new TextAsset(Path.GetFileName(path), File.ReadAllBytes(f));
				}
			if (type == typeof(TextAsset) || type == typeof(GameObject)) return null;
			// Art asked for by type is a blank placeholder; an untyped load finds only what its
			// folder's list names (a sound if the line gives a length), else nothing, as in Unity.
			string name = Path.GetFileName(path);
			string[] entry = List(Path.GetDirectoryName(path)).FirstOrDefault(e => e[0] == name);
			if (type == null && entry == null) return null;
			return Placeholder(type ?? (entry.Length > 1 ? typeof(AudioClip) : typeof(Texture2D)), entry ?? new[] { name });
		}

		// A folder of art (a sliced sheet) or sound is shipped as a list of the names the code picks:
		// <path>.list, one name a line; a sound's line adds its length in seconds after a tab. A
		// folder without one is named by its own image list, <path>/img.txt, that the game reads too.
		public static T[] LoadAll<T>(string path) where T : Object
		{
			return List(path).Select(e => (T)Placeholder(typeof(T), e)).ToArray();
		}

		static IEnumerable<string[]> List(string path)
		{
			string f = Path.Combine(EngineHost.ResourcesRoot, (path ?? "") + ".list");
			if (!File.Exists(f)) f = Path.Combine(EngineHost.ResourcesRoot, path ?? "", "img.txt");
			if (!File.Exists(f)) return new string[0][];
			return File.ReadAllLines(f).Where(l => l.Trim().Length > 0).Select(l => l.Trim().Split('\t'));
		}

		static Object Placeholder(Type type, string[] entry)
		{
			Object o = type == typeof(AudioClip) ? new AudioClip(entry[0], entry.Length > 1 ? float.Parse(entry[1], System.Globalization.CultureInfo.InvariantCulture) : 1f) : (Object)Activator.CreateInstance(type, true);
			o.name = entry[0];
			return o;
		}
	}
}

namespace UnityEngine.SceneManagement
{
	public static class SceneManager
	{
		public static void LoadScene(string sceneName) { EngineHost.LoadScene(sceneName); }
	}
}

// Unity engine stand-in: what the Unity player does each frame, driven by the host program.
// Not a Unity API: the host calls Step() once a frame, and fills the scene and prefab tables.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class EngineHost
	{
		internal static readonly List<GameObject> objects_ = new List<GameObject>();
		internal static readonly List<KeyValuePair<Object, float>> destroyQueue_ = new List<KeyValuePair<Object, float>>();
		internal static bool buildingAsset_;
		static bool deferAwake_;
		static string pendingScene_;
		static readonly Dictionary<string, Object> assets_ = new Dictionary<string, Object>();
		static readonly Dictionary<string, MethodInfo> methods_ = new Dictionary<string, MethodInfo>();

		// Scene name -> code that creates the scene's objects, as the editor-made scene would hold them.
		public static readonly Dictionary<string, Action> Scenes = new Dictionary<string, Action>();
		// Resources path -> code that creates the prefab.
		public static readonly Dictionary<string, Func<GameObject>> Prefabs = new Dictionary<string, Func<GameObject>>();
		// One line per GUI draw call of the last OnGUI pass.
		public static readonly List<string> GuiLog = new List<string>();
		public static string ResourcesRoot = System.IO.Path.Combine(AppContext.BaseDirectory, "Resources");
		public static string DataPath = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "unity-standin");
		public static string ActiveScene { get; private set; }
		public static bool QuitRequested { get; internal set; }
		public static Action<string> LogSink = Console.WriteLine;

		public static void Reset()
		{
			// The game before ends as when the player quits: its objects get OnDisable and OnDestroy.
			foreach (GameObject g in objects_.ToArray()) if (g.transform.parent == null) DestroyNow(g);
			objects_.Clear(); destroyQueue_.Clear(); assets_.Clear(); GuiLog.Clear();
			Scenes.Clear(); Prefabs.Clear();
			pendingScene_ = null; ActiveScene = null; QuitRequested = false;
			Time.Reset(); Input.Reset();
			Random.rng = new System.Random(0);
		}

		public static IEnumerable<GameObject> AllActive() { return objects_.Where(g => !g.destroyed_ && g.activeInHierarchy).ToArray(); }

		public static void LoadScene(string name) { pendingScene_ = name; }

		public static void LoadSceneNow(string name)
		{
			if (!Scenes.TryGetValue(name, out Action build)) throw new ArgumentException("scene not in the host's table: " + name);
			foreach (GameObject g in objects_.ToArray())
				if (!g.transform.root.gameObject.dontDestroy_) DestroyNow(g);
			ActiveScene = name;
			deferAwake_ = true;
			int first = objects_.Count;
			try { build(); }
			finally { deferAwake_ = false; }
			foreach (GameObject g in objects_.Skip(first).ToArray())
				if (g.activeInHierarchy)
					foreach (Component c in g.components_.ToArray()) Awaken(c);
		}

		// Builds a prefab or other asset: its objects are outside the scene and never awake.
		internal static Object LoadAsset(string path)
		{
			if (assets_.TryGetValue(path, out Object o)) return o;
			if (!Prefabs.TryGetValue(path, out Func<GameObject> build)) return null;
			buildingAsset_ = true;
			try { o = build(); }
			finally { buildingAsset_ = false; }
			assets_[path] = o;
			return o;
		}

		internal static void Awaken(Component c)
		{
			if (deferAwake_ || c.awoken_ || c.gameObject.isAsset_) return;
			c.awoken_ = true;
			if (!(c is MonoBehaviour mb)) return;
			Call(mb, "Awake");
			if (mb.enabled && !mb.destroyed_) Call(mb, "OnEnable");
		}

		internal static void ActiveChanged(GameObject g, bool nowActive)
		{
			foreach (Transform t in g.transform.SelfAndDescendants())
			{
				if (t != g.transform && !t.gameObject.activeSelf_) continue;
				foreach (Component c in t.gameObject.components_.ToArray())
				{
					if (nowActive && !c.awoken_) Awaken(c);
					else if (c is MonoBehaviour mb && mb.enabled && c.awoken_) Call(mb, nowActive ? "OnEnable" : "OnDisable");
				}
			}
		}

		internal static MethodInfo FindMethod(Type t, string name)
		{
			string key = t.FullName + ":" + name;
			if (methods_.TryGetValue(key, out MethodInfo m)) return m;
			for (Type x = t; x != null && m == null; x = x.BaseType)
				m = x.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.Where(mi => mi.Name == name && mi.GetParameters().Length <= 1).OrderBy(mi => mi.GetParameters().Length).FirstOrDefault();
			methods_[key] = m;
			return m;
		}

		internal static void Call(Behaviour b, string name, object arg = null)
		{
			MethodInfo m = FindMethod(b.GetType(), name);
			if (m == null) return;
			// An exception from a message escapes Step with the behaviour and method named, ending
			// the frame there, whereas Unity logs it and goes on with the other scripts.
			try { m.Invoke(b, m.GetParameters().Length == 0 ? null : new object[] { arg }); }
			catch (TargetInvocationException e) { throw new Exception(b.GetType().Name + "." + name + ": " + e.InnerException.Message, e.InnerException); }
		}

		static IEnumerable<MonoBehaviour> Running()
		{
			return AllActive().SelectMany(g => g.components_.OfType<MonoBehaviour>()).Where(b => b.enabled && b.awoken_ && !b.destroyed_).ToArray();
		}

		static void Each(string message)
		{
			foreach (MonoBehaviour b in Running())
				if (b.started_ && !b.destroyed_ && b.enabled && b.gameObject.activeInHierarchy) Call(b, message);
		}

		// One frame of the player loop.
		public static void Step()
		{
			// Behaviours added by a Start are started too before any Update.
			for (MonoBehaviour[] fresh; (fresh = Running().Where(b => !b.started_).ToArray()).Length > 0; )
				foreach (MonoBehaviour b in fresh) { b.started_ = true; Call(b, "Start"); }
			// FixedUpdate runs exactly once a frame, whereas Unity runs it zero or more times a
			// frame on its own fixed timestep.
			Each("FixedUpdate");
			Physics2D.Simulate(Time.fixedDeltaTime);
			Each("Update");
			// A disabled behaviour's or inactive object's coroutines pause here and resume later,
			// whereas Unity keeps a disabled behaviour's coroutines running and stops those of an
			// object made inactive.
			foreach (MonoBehaviour b in Running())
				foreach (Coroutine c in b.coroutines_.ToArray())
					if (!c.routine_.MoveNext()) b.coroutines_.Remove(c);
			Each("LateUpdate");
			GuiLog.Clear();
			Each("OnGUI");
			// Destroy takes effect only here, after LateUpdate and OnGUI, whereas Unity destroys
			// after the current Update loop and before rendering.
			foreach (var d in destroyQueue_.ToArray())
				if (d.Value <= Time.time) { destroyQueue_.Remove(d); DestroyNow(d.Key); }
			if (pendingScene_ != null) { string s = pendingScene_; pendingScene_ = null; LoadSceneNow(s); }
			Time.Advance();
			Input.EndFrame();
		}

		internal static void DestroyNow(Object o)
		{
			if (ReferenceEquals(o, null) || o.destroyed_) return;
			if (o is GameObject g)
			{
				foreach (Transform child in g.transform.children_.ToArray()) DestroyNow(child.gameObject);
				foreach (Component c in g.components_.ToArray()) DestroyComponent(c);
				if (g.transform.parent != null) g.transform.parent.children_.Remove(g.transform);
				g.destroyed_ = true;
				objects_.Remove(g);
			}
			else if (o is Component c) DestroyComponent(c);
			else o.destroyed_ = true;
		}

		static void DestroyComponent(Component c)
		{
			if (c.destroyed_) return;
			if (c is MonoBehaviour mb && mb.awoken_)
			{
				if (mb.enabled && mb.gameObject.activeInHierarchy) Call(mb, "OnDisable");
				Call(mb, "OnDestroy");
			}
			c.destroyed_ = true;
			if (!(c is Transform)) c.gameObject.components_.Remove(c);
		}
	}
}

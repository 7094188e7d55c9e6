// Unity engine stand-in: GameObject, the holder of components, with Find, tags, layers and messages.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> components_ = new List<Component>();
		internal bool activeSelf_ = true;
		internal bool dontDestroy_;
		internal bool isAsset_;
		public string tag { get; set; } = "Untagged";
		public int layer { get; set; }
		public Transform transform { get; private set; }
		public GameObject gameObject { get { return this; } }

		public GameObject() : this("New Game Object") { }
		public GameObject(string name, params Type[] components)
		{
			this.name = name;
			isAsset_ = EngineHost.buildingAsset_;
			transform = new Transform();
			Attach(transform);
			if (!isAsset_) EngineHost.objects_.Add(this);
			foreach (Type t in components) AddComponent(t);
		}

		public bool activeInHierarchy { get { return activeSelf_ && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

		public void SetActive(bool value)
		{
			if (activeSelf_ == value) return;
			bool was = activeInHierarchy;
			activeSelf_ = value;
			if (!isAsset_ && was != activeInHierarchy) EngineHost.ActiveChanged(this, !was);
		}

		internal void Attach(Component c)
		{
			c.gameObject = this;
			c.name = name;
			components_.Add(c);
		}

		public Component AddComponent(Type type)
		{
			Component c = (Component)Activator.CreateInstance(type, true);
			Attach(c);
			if (!isAsset_ && activeInHierarchy) EngineHost.Awaken(c);
			return c;
		}
		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component GetComponent(Type type) { return components_.FirstOrDefault(c => type.IsInstanceOfType(c) && !c.destroyed_); }
		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
		public Component GetComponent(string type) { return components_.FirstOrDefault(c => c.GetType().Name == type && !c.destroyed_); }
		public T[] GetComponents<T>() { return components_.Where(c => c is T && !c.destroyed_).Cast<T>().ToArray(); }

		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Rigidbody2D rigidbody2D { get { return GetComponent<Rigidbody2D>(); } }
		public Collider2D collider2D { get { return GetComponent<Collider2D>(); } }
		public GUIText guiText { get { return GetComponent<GUIText>(); } }
		public GUITexture guiTexture { get { return GetComponent<GUITexture>(); } }
		public ParticleSystem particleSystem { get { return GetComponent<ParticleSystem>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }

		public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }
		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			if (!SendMessageInternal(methodName, value) && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver on " + name);
		}

		// Calls the method on every enabled MonoBehaviour of this object; true when one had it.
		internal bool SendMessageInternal(string methodName, object arg)
		{
			bool found = false;
			foreach (Component c in components_.ToArray())
			{
				if (!(c is MonoBehaviour mb) || c.destroyed_) continue;
				MethodInfo m = EngineHost.FindMethod(c.GetType(), methodName);
				if (m == null) continue;
				found = true;
				ParameterInfo[] ps = m.GetParameters();
				m.Invoke(c, ps.Length == 0 ? null : new object[] { arg });
			}
			return found;
		}

		public static GameObject Find(string name)
		{
			if (name.Contains("/"))
			{
				string[] parts = name.TrimStart('/').Split('/');
				foreach (GameObject root in EngineHost.AllActive().Where(g => g.transform.parent == null && g.name == parts[0]))
				{
					Transform t = root.transform;
					for (int i = 1; i < parts.Length && t != null; i++) t = t.Find(parts[i]);
					if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
				}
				return null;
			}
			return EngineHost.AllActive().FirstOrDefault(g => g.name == name);
		}
		/// <summary>
		/// A tag that is not defined gives null here, unlike Unity, which throws.
		/// </summary>
		public static GameObject FindGameObjectWithTag(string tag) { return EngineHost.AllActive().FirstOrDefault(g => g.tag == tag); }

		// Deep copy of this object and its children, the way Instantiate copies a prefab.
		internal GameObject CloneInto(Transform parent)
		{
			var map = new Dictionary<object, object>();
			bool saved = EngineHost.buildingAsset_;
			EngineHost.buildingAsset_ = false;
			GameObject copy = CopyTree(parent, map);
			EngineHost.buildingAsset_ = saved;
			foreach (object o in map.Values)
				if (o is Component c) RemapFields(c, map);
			if (copy.activeInHierarchy) EngineHost.ActiveChanged(copy, true);
			return copy;
		}

		GameObject CopyTree(Transform parent, Dictionary<object, object> map)
		{
			// The copy keeps the original's name, whereas Unity's Instantiate adds "(Clone)" to
			// the name of the copied root.
			GameObject g = new GameObject(name);
			g.tag = tag; g.layer = layer; g.activeSelf_ = activeSelf_;
			map[this] = g;
			g.components_.Clear();
			foreach (Component c in components_)
			{
				Component cc;
				if (c is Transform t)
				{
					cc = g.transform;
					g.transform.CopyFrom(t);
				}
				else cc = (Component)c.CloneShallow();
				cc.gameObject = g;
				cc.awoken_ = cc.started_ = false;
				g.components_.Add(cc);
				map[c] = cc;
			}
			if (parent != null) g.transform.SetParent(parent, false);
			foreach (Transform child in transform.children_.ToArray())
				child.gameObject.CopyTree(g.transform, map);
			return g;
		}

		static void RemapFields(Component c, Dictionary<object, object> map)
		{
			for (Type t = c.GetType(); t != null && t != typeof(Component); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (c is Transform) continue;
					object v = f.GetValue(c);
					if (v != null && map.TryGetValue(v, out object nv)) f.SetValue(c, nv);
				}
		}
	}
}

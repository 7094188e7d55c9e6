// Unity engine stand-in: the base of every engine object.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Object
	{
		public virtual string name { get; set; }
		internal bool destroyed_;

		public override string ToString() { return name + " (" + GetType().Name + ")"; }

		public static implicit operator bool(Object o) { return !ReferenceEquals(o, null) && !o.destroyed_; }
		public static bool operator ==(Object a, Object b)
		{
			bool an = ReferenceEquals(a, null) || a.destroyed_, bn = ReferenceEquals(b, null) || b.destroyed_;
			if (an || bn) return an && bn;
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public override bool Equals(object o) { return o is Object ob ? this == ob : (o == null && !this); }
		public override int GetHashCode() { return base.GetHashCode(); }

		internal object CloneShallow() { return MemberwiseClone(); }

		public static Object Instantiate(Object original)
		{
			if (original is GameObject go) return go.CloneInto(null);
			if (original is Component c) return c.gameObject.CloneInto(null).GetComponent(c.GetType());
			return (Object)original.CloneShallow();
		}
		public static T Instantiate<T>(T original) where T : Object { return (T)Instantiate((Object)original); }

		public static void Destroy(Object obj) { Destroy(obj, 0f); }
		public static void Destroy(Object obj, float t)
		{
			if (ReferenceEquals(obj, null)) return;
			EngineHost.destroyQueue_.Add(new KeyValuePair<Object, float>(obj, Time.time + t));
		}

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject ?? (target as Component)?.gameObject;
			// A child marks its root to survive scene loads here, whereas Unity warns and keeps
			// nothing when given an object that is not a root.
			if (go != null) go.transform.root.gameObject.dontDestroy_ = true;
		}

		public static Object FindObjectOfType(Type type) { return FindObjectsOfType(type).FirstOrDefault(); }
		public static Object[] FindObjectsOfType(Type type)
		{
			if (type == typeof(GameObject)) return EngineHost.AllActive().ToArray();
			return EngineHost.AllActive().SelectMany(g => g.components_).Where(c => type.IsInstanceOfType(c) && !c.destroyed_).ToArray();
		}
	}
}

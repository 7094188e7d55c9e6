// Unity engine stand-in: Component, Behaviour and MonoBehaviour (with coroutines).
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		internal bool awoken_, started_;
		public Transform transform { get { return gameObject.transform; } }
		public override string name { get { return gameObject?.name; } set { if (gameObject != null) gameObject.name = value; } }

		public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
		public T[] GetComponents<T>() { return gameObject.GetComponents<T>(); }

		public Renderer renderer { get { return gameObject.renderer; } }
		public Rigidbody2D rigidbody2D { get { return gameObject.rigidbody2D; } }
		public Collider2D collider2D { get { return gameObject.collider2D; } }
		public GUIText guiText { get { return gameObject.guiText; } }
		public GUITexture guiTexture { get { return gameObject.guiTexture; } }
		public Camera camera { get { return gameObject.camera; } }

		public void SendMessage(string methodName) { gameObject.SendMessage(methodName); }
		public void SendMessage(string methodName, SendMessageOptions options) { gameObject.SendMessage(methodName, options); }
	}

	public class Behaviour : Component
	{
		bool enabled_ = true;
		public bool enabled
		{
			get { return enabled_; }
			set
			{
				if (enabled_ == value) return;
				enabled_ = value;
				if (this is MonoBehaviour && awoken_ && gameObject.activeInHierarchy)
					EngineHost.Call(this, value ? "OnEnable" : "OnDisable");
			}
		}
	}

	// The game's coroutines only yield null: each step runs one to its next yield.
	public class Coroutine
	{
		internal readonly IEnumerator routine_;
		internal Coroutine(IEnumerator routine) { routine_ = routine; }
	}

	public class MonoBehaviour : Behaviour
	{
		internal readonly List<Coroutine> coroutines_ = new List<Coroutine>();

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			Coroutine c = new Coroutine(routine);
			// Starts and runs to the first yield even on an inactive object, whereas Unity logs an
			// error and does not start the coroutine.
			if (c.routine_.MoveNext()) coroutines_.Add(c);
			return c;
		}
	}
}

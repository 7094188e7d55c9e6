// Part of the Unity engine stand-in: Collision2D, what OnCollisionEnter2D/Stay2D receive about the other side.
namespace UnityEngine
{
	public class Collision2D
	{
		public Collider2D collider { get; internal set; }
		public Rigidbody2D rigidbody { get; internal set; }
		// Like Unity: the body's object when the collider has one.
		public GameObject gameObject { get { return rigidbody != null ? rigidbody.gameObject : collider.gameObject; } }
	}
}

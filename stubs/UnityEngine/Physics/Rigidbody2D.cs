// Part of the Unity engine stand-in: Rigidbody2D, a body moved by Physics2D.Simulate.
namespace UnityEngine
{
	public class Rigidbody2D : Component
	{
		public Vector2 velocity { get; set; }
		public bool isKinematic { get; set; }
		public float gravityScale { get; set; } = 1f;
		public float mass { get; set; } = 1f;

		internal Vector2 force_;

		// ForceMode2D.Force: gathered here, applied over the next step.
		public void AddForce(Vector2 force) { force_ = new Vector2(force_.x + force.x, force_.y + force.y); }
	}
}

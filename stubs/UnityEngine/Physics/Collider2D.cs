// Part of the Unity engine stand-in: Collider2D, the base of the 2D colliders (a world box, no rotation).
namespace UnityEngine
{
	public class Collider2D : Behaviour
	{
		public bool isTrigger { get; set; }

		// The body this collider moves with: on its own object or the nearest parent.
		internal Rigidbody2D attachedRigidbody
		{
			get
			{
				for (Transform t = transform; t != null; t = t.parent)
				{
					Rigidbody2D rb = t.gameObject.GetComponent<Rigidbody2D>();
					if (rb != null) return rb;
				}
				return null;
			}
		}

		// World axis-aligned box; a plain Collider2D is a point at its position.
		internal virtual void GetBox(out Vector2 min, out Vector2 max)
		{
			Vector3 p = transform.position;
			min = max = new Vector2(p.x, p.y);
		}

		internal bool Live { get { return this && enabled && gameObject.activeInHierarchy; } }
	}
}

// Part of the Unity engine stand-in: Physics2D, a plain box world stepped once per frame by the core.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public static class Physics2D
	{
		public const int DefaultRaycastLayers = ~(1 << 2);
		public static Vector2 gravity { get; set; } = new Vector2(0f, -9.81f);

		// Boxes closer than this still touch (Unity's default contact offset), so a resting body keeps its contact.
		const float Skin = 0.01f;
		static HashSet<(Collider2D, Collider2D)> contacts_ = new HashSet<(Collider2D, Collider2D)>(new PairComparer());

		// The first enabled collider on an active object whose box holds the point.
		public static Collider2D OverlapPoint(Vector2 point, int layerMask = DefaultRaycastLayers)
		{
			// Of overlapping colliders, the one nearest the camera (smallest z) answers.
			Collider2D hit = null;
			foreach (Collider2D c in AllColliders())
			{
				if ((layerMask & (1 << c.gameObject.layer)) == 0) continue;
				c.GetBox(out Vector2 min, out Vector2 max);
				if (point.x >= min.x && point.x <= max.x && point.y >= min.y && point.y <= max.y
					&& (hit == null || c.transform.position.z < hit.transform.position.z)) hit = c;
			}
			return hit;
		}

		static List<Collider2D> AllColliders()
		{
			return EngineHost.AllActive().SelectMany(g => g.GetComponents<Collider2D>()).Where(c => c.Live).ToList();
		}

		static bool Dynamic(Rigidbody2D rb) { return rb != null && !rb.isKinematic; }

		internal static void Simulate(float dt)
		{
			foreach (Rigidbody2D rb in EngineHost.AllActive().SelectMany(g => g.GetComponents<Rigidbody2D>()).ToList())
			{
				if (Dynamic(rb))
				{
					Vector2 v = rb.velocity, g = gravity;
					rb.velocity = v = new Vector2(v.x + (g.x * rb.gravityScale + rb.force_.x / rb.mass) * dt, v.y + (g.y * rb.gravityScale + rb.force_.y / rb.mass) * dt);
					Move(rb, v.x * dt, v.y * dt);
				}
				rb.force_ = Vector2.zero;
			}

			List<Collider2D> cols = AllColliders();
			var now = new HashSet<(Collider2D, Collider2D)>(new PairComparer());
			var messages = new List<Action>();
			for (int i = 0; i < cols.Count; i++)
				for (int j = i + 1; j < cols.Count; j++)
				{
					Collider2D a = cols[i], b = cols[j];
					Rigidbody2D ra = a.attachedRigidbody, rb = b.attachedRigidbody;
					if ((ra == null && rb == null) || ReferenceEquals(ra, rb)) continue;
					bool trigger = a.isTrigger || b.isTrigger;
					// Like Unity: a solid contact needs a dynamic body; a trigger needs any body.
					if (!trigger && !Dynamic(ra) && !Dynamic(rb)) continue;
					a.GetBox(out Vector2 amin, out Vector2 amax);
					b.GetBox(out Vector2 bmin, out Vector2 bmax);
					float ox = Math.Min(amax.x, bmax.x) - Math.Max(amin.x, bmin.x);
					float oy = Math.Min(amax.y, bmax.y) - Math.Max(amin.y, bmin.y);
					if (ox <= -Skin || oy <= -Skin) continue;
					if (!trigger && ox > 0f && oy > 0f) Separate(ra, rb, ox, oy, amin.x + amax.x - bmin.x - bmax.x, amin.y + amax.y - bmin.y - bmax.y);

					now.Add((a, b));
					bool isNew = !contacts_.Contains((a, b)) && !contacts_.Contains((b, a));
					if (trigger)
					{
						if (isNew) messages.Add(() => { a.gameObject.SendMessageInternal("OnTriggerEnter2D", b); b.gameObject.SendMessageInternal("OnTriggerEnter2D", a); });
						continue;
					}
					string name = isNew ? "OnCollisionEnter2D" : "OnCollisionStay2D";
					messages.Add(() =>
					{
						a.gameObject.SendMessageInternal(name, new Collision2D { collider = b, rigidbody = rb });
						b.gameObject.SendMessageInternal(name, new Collision2D { collider = a, rigidbody = ra });
					});
				}
			contacts_ = now;
			foreach (Action m in messages) m();
		}

		// Pushes the dynamic side(s) apart along the axis of least overlap and stops their motion into each other.
		// (dx, dy) is twice the vector from b's centre to a's.
		static void Separate(Rigidbody2D ra, Rigidbody2D rb, float ox, float oy, float dx, float dy)
		{
			bool alongX = ox < oy;
			float sign = (alongX ? dx : dy) >= 0f ? 1f : -1f;
			float nx = alongX ? sign : 0f, ny = alongX ? 0f : sign;
			float depth = (alongX ? ox : oy) * (Dynamic(ra) && Dynamic(rb) ? 0.5f : 1f);
			if (Dynamic(ra)) Push(ra, depth, nx, ny);
			if (Dynamic(rb)) Push(rb, depth, -nx, -ny);
		}

		// Moves the body by depth along the normal (nx, ny); removes the velocity part against it.
		static void Push(Rigidbody2D body, float depth, float nx, float ny)
		{
			Move(body, nx * depth, ny * depth);
			Vector2 v = body.velocity;
			float into = v.x * nx + v.y * ny;
			if (into < 0f) body.velocity = new Vector2(v.x - nx * into, v.y - ny * into);
		}

		static void Move(Rigidbody2D body, float dx, float dy)
		{
			Vector3 p = body.transform.position;
			body.transform.position = new Vector3(p.x + dx, p.y + dy, p.z);
		}

		// Pairs are compared by reference: Object's == makes all destroyed objects equal.
		sealed class PairComparer : IEqualityComparer<(Collider2D, Collider2D)>
		{
			public bool Equals((Collider2D, Collider2D) x, (Collider2D, Collider2D) y) { return ReferenceEquals(x.Item1, y.Item1) && ReferenceEquals(x.Item2, y.Item2); }
			public int GetHashCode((Collider2D, Collider2D) p)
			{
				return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(p.Item1) * 31 + System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(p.Item2);
			}
		}
	}
}

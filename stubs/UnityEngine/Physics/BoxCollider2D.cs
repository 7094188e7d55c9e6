// Part of the Unity engine stand-in: BoxCollider2D, a box of size and offset scaled by the transform.
namespace UnityEngine
{
	public class BoxCollider2D : Collider2D
	{
		public Vector2 size { get; set; } = new Vector2(1f, 1f);
		public Vector2 offset { get; set; }

		internal override void GetBox(out Vector2 min, out Vector2 max)
		{
			Vector3 s = transform.lossyScale, p = transform.position;
			float cx = p.x + offset.x * s.x, cy = p.y + offset.y * s.y;
			float hx = System.Math.Abs(size.x * s.x) / 2f, hy = System.Math.Abs(size.y * s.y) / 2f;
			min = new Vector2(cx - hx, cy - hy);
			max = new Vector2(cx + hx, cy + hy);
		}
	}
}

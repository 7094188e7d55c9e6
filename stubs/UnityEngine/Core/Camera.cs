// Unity engine stand-in: an orthographic camera (the game is 2D), its viewport and screen maths.
namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public float orthographicSize { get; set; } = 5f;
		public bool orthographic { get; set; } = true;
		public bool isOrthoGraphic { get { return orthographic; } set { orthographic = value; } }
		public float fieldOfView { get; set; } = 60f;
		public Rect rect { get; set; } = new Rect(0, 0, 1, 1);
		public CameraClearFlags clearFlags { get; set; }

		public static Camera main
		{
			get
			{
				Camera first = null;
				foreach (GameObject g in EngineHost.AllActive())
				{
					Camera c = g.GetComponent<Camera>();
					if (c == null || !c.enabled) continue;
					if (g.tag == "MainCamera") return c;
					if (first == null) first = c;
				}
				// With no enabled camera tagged MainCamera this gives the first enabled camera,
				// unlike Unity, which gives null.
				return first;
			}
		}

		float pixelWidth { get { return Screen.width * rect.width; } }
		float pixelHeight { get { return Screen.height * rect.height; } }
		public float aspect { get { return pixelWidth / pixelHeight; } }

		public Vector3 ViewportToWorldPoint(Vector3 v)
		{
			float h = orthographicSize, w = h * aspect;
			Vector3 p = transform.position;
			return new Vector3(p.x + (v.x - 0.5f) * 2f * w, p.y + (v.y - 0.5f) * 2f * h, p.z + v.z);
		}
		public Vector3 WorldToViewportPoint(Vector3 v)
		{
			float h = orthographicSize, w = h * aspect;
			Vector3 p = transform.position;
			return new Vector3((v.x - p.x) / (2f * w) + 0.5f, (v.y - p.y) / (2f * h) + 0.5f, v.z - p.z);
		}
		public Vector3 ScreenToViewportPoint(Vector3 s)
		{
			return new Vector3((s.x - rect.x * Screen.width) / pixelWidth, (s.y - rect.y * Screen.height) / pixelHeight, s.z);
		}
		public Vector3 ScreenToWorldPoint(Vector3 s) { return ViewportToWorldPoint(ScreenToViewportPoint(s)); }
	}
}

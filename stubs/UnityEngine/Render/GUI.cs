// Part of the Unity engine stand-in: UnityEngine.GUI and GUIUtility, the immediate-mode GUI.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace UnityEngine
{
	// Draws nothing: each draw call appends one line to EngineHost.GuiLog, with the rectangle it
	// would cover on the screen (pixels, y down from the top, after the groups and GUI.matrix):
	//   label (x,y,w,h) "text" [size=N] [color=#RRGGBBAA]
	//   texture (x,y,w,h) name [uv=(x,y,w,h)] [color=#RRGGBBAA]
	// plus " rot=N" (degrees) when the matrix rotates. A control wholly outside its group is not
	// visible and not logged. The state (skin, color, matrix, groups) goes back to its defaults at
	// the first GUI call of each frame, as Unity does at the start of OnGUI.
	public static class GUI
	{
		// A group or scroll view: where its contents' (0,0) is, and the part of the screen they show,
		// both in GUI space (before the matrix).
		struct Clip
		{
			public float ox, oy;
			public bool clipped;
			public float cx, cy, cw, ch;
		}

		static readonly List<Clip> stack_ = new List<Clip>();
		static int frame_ = -1;
		static GUISkin skin_;
		static GUISkin defaultSkin_;
		static Color color_ = Color.white;
		static Matrix4x4 matrix_ = Matrix4x4.identity;

		internal static void Sync()
		{
			if (frame_ == Time.frameCount) return;
			frame_ = Time.frameCount;
			skin_ = null;
			color_ = Color.white;
			matrix_ = Matrix4x4.identity;
			stack_.Clear();
			GUILayout.NewPass();
		}

		// Setting null goes back to the default skin.
		public static GUISkin skin
		{
			get { Sync(); return skin_ ?? DefaultSkin; }
			set { Sync(); skin_ = value; }
		}

		internal static GUISkin DefaultSkin
		{
			get
			{
				if (ReferenceEquals(defaultSkin_, null)) { defaultSkin_ = new GUISkin(); defaultSkin_.name = "Default"; }
				return defaultSkin_;
			}
		}

		// Tints everything drawn after it.
		public static Color color
		{
			get { Sync(); return color_; }
			set { Sync(); color_ = value; }
		}

		// Maps GUI space to the screen.
		public static Matrix4x4 matrix
		{
			get { Sync(); return matrix_; }
			set { Sync(); matrix_ = value; }
		}

		// Contents are placed from the group's corner and cut to it.
		public static void BeginGroup(Rect position)
		{
			Sync();
			Push(position, position.x, position.y);
		}

		public static void EndGroup()
		{
			Sync();
			Pop();
		}

		// Shows viewRect's contents through position, moved by scrollPosition, which comes back
		// limited to how far the contents can scroll. The stand-in draws no scroll bars.
		public static Vector2 BeginScrollView(Rect position, Vector2 scrollPosition, Rect viewRect)
		{
			Sync();
			float maxX = Math.Max(0f, viewRect.width - position.width);
			float maxY = Math.Max(0f, viewRect.height - position.height);
			scrollPosition.x = Math.Min(Math.Max(scrollPosition.x, 0f), maxX);
			scrollPosition.y = Math.Min(Math.Max(scrollPosition.y, 0f), maxY);
			Push(position,
				position.x + (float)Math.Round(-scrollPosition.x - viewRect.x),
				position.y + (float)Math.Round(-scrollPosition.y - viewRect.y));
			return scrollPosition;
		}

		public static void EndScrollView()
		{
			Sync();
			Pop();
		}

		public static void Label(Rect position, string text)
		{
			Label(position, text, skin.label);
		}

		public static void Label(Rect position, string text, GUIStyle style)
		{
			Sync();
			if (style == null) style = skin.label;
			Color c = Tint(color_, style.normal.textColor);
			string detail = Quote(text);
			if (style.fontSize != 0) detail += " size=" + style.fontSize;
			if (!Same(c, DefaultSkin.label.normal.textColor)) detail += " color=" + Hex(c);
			Log("label", position, detail);
		}

		public static void DrawTexture(Rect position, Texture image)
		{
			Sync();
			if (ReferenceEquals(image, null))
			{
				Debug.LogWarning("null texture passed to GUI.DrawTexture");
				return;
			}
			Log("texture", position, TextureName(image) + TintText());
		}

		// texCoords: the part of the texture shown, in 0..1 from the bottom left.
		public static void DrawTextureWithTexCoords(Rect position, Texture image, Rect texCoords, bool alphaBlend)
		{
			Sync();
			if (ReferenceEquals(image, null))
			{
				Debug.LogWarning("null texture passed to GUI.DrawTextureWithTexCoords");
				return;
			}
			Log("texture", position, TextureName(image) + " uv=" + RectText(texCoords.x, texCoords.y, texCoords.width, texCoords.height) + TintText());
		}

		// ---- shared with GUILayout and GUIUtility ----

		static Clip Top
		{
			get
			{
				if (stack_.Count > 0) return stack_[stack_.Count - 1];
				return new Clip();
			}
		}

		// GUI space coordinates of a point given in the current group.
		internal static Vector2 Unclip(Vector2 p)
		{
			Clip top = Top;
			return new Vector2(top.ox + p.x, top.oy + p.y);
		}

		static void Push(Rect area, float originX, float originY)
		{
			Clip parent = Top;
			Clip c = new Clip();
			c.ox = parent.ox + originX;
			c.oy = parent.oy + originY;
			float x0 = parent.ox + area.x, y0 = parent.oy + area.y;
			float x1 = x0 + Math.Max(area.width, 0f), y1 = y0 + Math.Max(area.height, 0f);
			if (parent.clipped)
			{
				x0 = Math.Max(x0, parent.cx); y0 = Math.Max(y0, parent.cy);
				x1 = Math.Min(x1, parent.cx + parent.cw); y1 = Math.Min(y1, parent.cy + parent.ch);
			}
			c.clipped = true;
			c.cx = x0; c.cy = y0;
			c.cw = Math.Max(0f, x1 - x0); c.ch = Math.Max(0f, y1 - y0);
			stack_.Add(c);
		}

		static void Pop()
		{
			if (stack_.Count == 0)
			{
				Debug.LogError("GUI Error: You are popping more GUIClips than you are pushing. Make sure they are balanced.");
				return;
			}
			stack_.RemoveAt(stack_.Count - 1);
		}

		// Appends the line for a control at position (in the current group), unless it is wholly cut
		// away by its group.
		internal static void Log(string kind, Rect position, string detail)
		{
			Clip top = Top;
			float x = top.ox + position.x, y = top.oy + position.y;
			float w = position.width, h = position.height;
			if (top.clipped)
			{
				float ew = Math.Max(w, 0.0001f), eh = Math.Max(h, 0.0001f);
				if (top.cw <= 0f || top.ch <= 0f) return;
				if (x >= top.cx + top.cw || x + ew <= top.cx || y >= top.cy + top.ch || y + eh <= top.cy) return;
			}
			Matrix4x4 m = matrix_;
			float minX = float.MaxValue, minY = float.MaxValue, maxX = float.MinValue, maxY = float.MinValue;
			float[] xs = { x, x + w, x, x + w };
			float[] ys = { y, y, y + h, y + h };
			for (int i = 0; i < 4; i++)
			{
				float sx = m.m00 * xs[i] + m.m01 * ys[i] + m.m03;
				float sy = m.m10 * xs[i] + m.m11 * ys[i] + m.m13;
				minX = Math.Min(minX, sx); maxX = Math.Max(maxX, sx);
				minY = Math.Min(minY, sy); maxY = Math.Max(maxY, sy);
			}
			string line = kind + " " + RectText(minX, minY, maxX - minX, maxY - minY) + " " + detail;
			double angle = Math.Atan2(m.m10, m.m00) * 180.0 / Math.PI;
			if (Math.Abs(angle) >= 0.05) line += " rot=" + Num((float)angle);
			EngineHost.GuiLog.Add(line);
		}

		// True when the mouse button was released this frame over position (in the current group),
		// and inside the group.
		internal static bool Clicked(Rect position)
		{
			if (!Input.GetMouseButtonUp(0)) return false;
			Vector3 mouse = Input.mousePosition;
			float sx = mouse.x, sy = Screen.height - mouse.y;
			Matrix4x4 m = matrix_;
			float det = m.m00 * m.m11 - m.m01 * m.m10;
			if (det == 0f) return false;
			float dx = sx - m.m03, dy = sy - m.m13;
			float gx = (m.m11 * dx - m.m01 * dy) / det;
			float gy = (-m.m10 * dx + m.m00 * dy) / det;
			Clip top = Top;
			if (top.clipped && (gx < top.cx || gx >= top.cx + top.cw || gy < top.cy || gy >= top.cy + top.ch)) return false;
			float lx = gx - top.ox, ly = gy - top.oy;
			return lx >= position.x && lx < position.x + position.width && ly >= position.y && ly < position.y + position.height;
		}

		static Color Tint(Color a, Color b) { return new Color(a.r * b.r, a.g * b.g, a.b * b.b, a.a * b.a); }

		static bool Same(Color a, Color b) { return a.r == b.r && a.g == b.g && a.b == b.b && a.a == b.a; }

		static string TintText() { return Same(color_, Color.white) ? string.Empty : " color=" + Hex(color_); }

		static string TextureName(Texture t)
		{
			return string.IsNullOrEmpty(t.name) ? "(" + t.width + "x" + t.height + " texture)" : t.name;
		}

		internal static string Quote(string text)
		{
			StringBuilder sb = new StringBuilder("\"");
			foreach (char c in text ?? string.Empty)
			{
				if (c == '"' || c == '\\') sb.Append('\\').Append(c);
				else if (c == '\n') sb.Append("\\n");
				else if (c == '\r') { }
				else sb.Append(c);
			}
			return sb.Append('"').ToString();
		}

		internal static string Num(float v)
		{
			double r = Math.Round(v, 1);
			if (r == 0) r = 0;
			return r.ToString("0.#", CultureInfo.InvariantCulture);
		}

		internal static string RectText(float x, float y, float w, float h)
		{
			return "(" + Num(x) + "," + Num(y) + "," + Num(w) + "," + Num(h) + ")";
		}

		internal static string Hex(Color c)
		{
			return "#" + Byte(c.r) + Byte(c.g) + Byte(c.b) + Byte(c.a);
		}

		static string Byte(float v)
		{
			int b = (int)Math.Round(Math.Min(Math.Max(v, 0f), 1f) * 255f);
			return b.ToString("X2", CultureInfo.InvariantCulture);
		}

		internal static Matrix4x4 Multiply(Matrix4x4 a, Matrix4x4 b)
		{
			float[] x = ToArray(a), y = ToArray(b), r = new float[16];
			for (int i = 0; i < 4; i++)
				for (int j = 0; j < 4; j++)
				{
					float s = 0f;
					for (int k = 0; k < 4; k++) s += x[i * 4 + k] * y[k * 4 + j];
					r[i * 4 + j] = s;
				}
			Matrix4x4 m = new Matrix4x4();
			m.m00 = r[0]; m.m01 = r[1]; m.m02 = r[2]; m.m03 = r[3];
			m.m10 = r[4]; m.m11 = r[5]; m.m12 = r[6]; m.m13 = r[7];
			m.m20 = r[8]; m.m21 = r[9]; m.m22 = r[10]; m.m23 = r[11];
			m.m30 = r[12]; m.m31 = r[13]; m.m32 = r[14]; m.m33 = r[15];
			return m;
		}

		static float[] ToArray(Matrix4x4 m)
		{
			return new float[] {
				m.m00, m.m01, m.m02, m.m03,
				m.m10, m.m11, m.m12, m.m13,
				m.m20, m.m21, m.m22, m.m23,
				m.m30, m.m31, m.m32, m.m33 };
		}
	}

	public static class GUIUtility
	{
		// Turns what is drawn after it by angle degrees (clockwise on the screen) around pivotPoint,
		// a point in the current group.
		public static void RotateAroundPivot(float angle, Vector2 pivotPoint)
		{
			Vector2 p = GUI.Unclip(pivotPoint);
			double a = angle * Math.PI / 180.0;
			float c = (float)Math.Cos(a), s = (float)Math.Sin(a);
			Matrix4x4 r = Matrix4x4.identity;
			r.m00 = c; r.m01 = -s;
			r.m10 = s; r.m11 = c;
			r.m03 = p.x - c * p.x + s * p.y;
			r.m13 = p.y - s * p.x - c * p.y;
			GUI.matrix = GUI.Multiply(r, GUI.matrix);
		}
	}
}

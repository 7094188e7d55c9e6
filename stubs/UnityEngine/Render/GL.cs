// Part of the Unity engine stand-in: UnityEngine.GL, immediate-mode drawing.
using System;
using System.Collections.Generic;
using System.Text;

namespace UnityEngine
{
	// Draws nothing: End appends one line to EngineHost.GuiLog per shape drawn. After LoadPixelMatrix
	// a quad is logged as the screen rectangle it covers, in pixels y down from the top like the GUI
	// lines: gl quad (x,y,w,h) color=#RRGGBBAA. Without it the vertices are logged as given.
	public static class GL
	{
		public const int QUADS = 7;

		static readonly Stack<bool> matrices_ = new Stack<bool>();
		static bool pixelMatrix_;
		static bool viewportSet_;
		static Rect viewport_;
		static int mode_ = -1;
		static Color color_ = UnityEngine.Color.white;
		static readonly List<Vector3> vertices_ = new List<Vector3>();
		static readonly List<Color> colors_ = new List<Color>();

		public static void PushMatrix() { matrices_.Push(pixelMatrix_); }

		public static void PopMatrix()
		{
			if (matrices_.Count == 0)
			{
				Debug.LogError("GL.PopMatrix called without a matching GL.PushMatrix");
				return;
			}
			pixelMatrix_ = matrices_.Pop();
		}

		// Vertices are then screen pixels, (0,0) at the bottom left of the viewport.
		public static void LoadPixelMatrix() { pixelMatrix_ = true; }

		// The part of the screen drawn to, in pixels from the bottom left.
		public static void Viewport(Rect pixelRect)
		{
			viewport_ = pixelRect;
			viewportSet_ = true;
		}

		public static void Begin(int mode)
		{
			if (mode_ != -1) Debug.LogError("GL.Begin called twice without GL.End");
			mode_ = mode;
			vertices_.Clear();
			colors_.Clear();
		}

		// The colour of the vertices that follow.
		public static void Color(Color c) { color_ = c; }

		public static void Vertex3(float x, float y, float z)
		{
			if (mode_ == -1) return;
			vertices_.Add(new Vector3(x, y, z));
			colors_.Add(color_);
		}

		public static void End()
		{
			if (mode_ == -1)
			{
				Debug.LogError("GL.End called without GL.Begin");
				return;
			}
			int per = mode_ == QUADS ? 4 : vertices_.Count;
			for (int i = 0; per > 0 && i + per <= vertices_.Count; i += per)
				EngineHost.GuiLog.Add(Shape(i, per));
			mode_ = -1;
			vertices_.Clear();
			colors_.Clear();
		}

		static string Shape(int first, int count)
		{
			string kind = mode_ == QUADS ? "quad" : "mode" + mode_;
			string colour = " color=" + GUI.Hex(colors_[first]);
			if (pixelMatrix_ && mode_ == QUADS)
			{
				float vx = viewportSet_ ? viewport_.x : 0f, vy = viewportSet_ ? viewport_.y : 0f;
				float minX = float.MaxValue, minY = float.MaxValue, maxX = float.MinValue, maxY = float.MinValue;
				for (int i = first; i < first + count; i++)
				{
					float x = vx + vertices_[i].x, y = vy + vertices_[i].y;
					minX = Math.Min(minX, x); maxX = Math.Max(maxX, x);
					minY = Math.Min(minY, y); maxY = Math.Max(maxY, y);
				}
				return "gl " + kind + " " + GUI.RectText(minX, Screen.height - maxY, maxX - minX, maxY - minY) + colour;
			}
			StringBuilder sb = new StringBuilder("gl " + kind);
			for (int i = first; i < first + count; i++)
				sb.Append(" (").Append(GUI.Num(vertices_[i].x)).Append(',').Append(GUI.Num(vertices_[i].y)).Append(',').Append(GUI.Num(vertices_[i].z)).Append(')');
			return sb.Append(colour).ToString();
		}
	}
}

namespace mySystem.lib.geom
{
	// A point or offset. x and y are ints (map cells, or positions in 1/4096 pixel); the double
	// constructor truncates, for callers that work the value out in double.
	public class Vector2D
	{
		public int x;
		public int y;

		public Vector2D()
		{
		}

		public Vector2D(int x, int y)
		{
			this.x = x;
			this.y = y;
		}

		public Vector2D(double x, double y)
		{
			this.x = (int)x;
			this.y = (int)y;
		}

		public Vector2D(Vector2D v)
		{
			copy(v);
		}

		public void copy(Vector2D v)
		{
			x = v.x;
			y = v.y;
		}

		public void setPos(int x, int y)
		{
			this.x = x;
			this.y = y;
		}
	}
}

namespace mySystem.lib.graphics
{
	// One cut of an image: drawn at offset x,y from the source rectangle u,v,w,h of image imageID.
	public class MySprite
	{
		public int imageID;
		public int x;
		public int y;
		public int u;
		public int v;
		public int w;
		public int h;

		public MySprite(int x, int y, int u, int v, int w, int h) : this(0, x, y, u, v, w, h)
		{
		}

		public MySprite(int imageID, int x, int y, int u, int v, int w, int h)
		{
			this.imageID = imageID;
			this.x = x;
			this.y = y;
			this.u = u;
			this.v = v;
			this.w = w;
			this.h = h;
		}
	}
}

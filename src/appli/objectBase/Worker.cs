using mySystem.ui;

namespace appli.objectBase
{
	/// <summary>
	/// A worker standing on a map tile (MapChip2.workers). The map draws it in depth order by the
	/// position of the object it wraps.
	/// </summary>
	public class Worker
	{
		public ObjectBase worker;

		public void draw(Graphics g)
		{
			worker.drawWoker(g);
		}
	}
}

namespace mySystem.io
{
	// Files of the application by medium. MEDIA_RESOURCE: what is packed with the application
	// (the Unity Resources folder).
	public class Storage
	{
		public const int MEDIA_RESOURCE = 0;

		/// <summary>
		/// The whole file name of the medium. cache is the caller's wish to keep it in memory;
		/// resources are read whole each time here. A missing file throws.
		/// </summary>
		public static byte[] read(int media, bool cache, string name)
		{
			UnityEngine.TextAsset asset = UnityEngine.Resources.Load<UnityEngine.TextAsset>(name);
			if (media != MEDIA_RESOURCE || asset == null)
			{
				throw new System.IO.FileNotFoundException(name);
			}
			return asset.bytes;
		}
	}
}

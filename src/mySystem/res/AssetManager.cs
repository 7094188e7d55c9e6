namespace mySystem.res
{
	// The app's asset manager (Android's getAssets()). IApplication makes one at start and hands it
	// out; the game reads its resources through Resources and system.dat, so it holds nothing.
	public class AssetManager
	{
	}
}

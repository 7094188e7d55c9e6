namespace mySystem.ui
{
	// A sound media, as MediaManager.getSound returns it; getSound gives the engine's clip.
	public interface MediaSound : MediaResource
	{
		object getSound();
	}
}

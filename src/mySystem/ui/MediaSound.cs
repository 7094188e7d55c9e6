namespace mySystem.ui
{
    // A sound media, as MediaManager.getSound returns it.
    public interface MediaSound : MediaResource
    {
    }
}

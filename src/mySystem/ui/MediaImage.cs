namespace mySystem.ui
{
    // An image media, as MediaManager.getImage returns it.
    public interface MediaImage : MediaResource
    {
        Image getImage();
    }
}

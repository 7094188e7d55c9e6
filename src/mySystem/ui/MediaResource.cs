namespace mySystem.ui
{
    // A loaded media (image or sound): use() before playing or drawing.
    public interface MediaResource
    {
        void use();
    }
}

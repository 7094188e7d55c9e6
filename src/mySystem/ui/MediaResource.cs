namespace mySystem.ui
{
	// A loaded media (image or sound): use() before playing or drawing, unuse() to let it go.
	public interface MediaResource
	{
		void use();

		void unuse();
	}
}

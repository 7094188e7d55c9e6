namespace mySystem.surface
{
	// What a touch area reads and writes on its owner: the value of a touch type (e.g. the row
	// selected by a list touch).
	public interface TouchValueAccessor
	{
		int getTouchValue(int type, int index);
		void setTouchValue(int type, int value);
	}
}

/*
 * Exposes SecureNumber's masked long publicly, with chainable protected setters and helpers that
 * build arrays of zero-valued instances and copy values between them; every write goes through
 * setLong, so each copy gets its own fresh mask instead of sharing the source object.
 */
using mySystem.common;

public class SecureLong : SecureNumber
{
	public SecureLong() : base()
	{
	}

	public SecureLong(long value) : base(value)
	{
	}

	public SecureLong(SecureLong src) : base()
	{
		setLong(src.getLong());
	}

	protected SecureLong set(long value)
	{
		setLong(value);
		return this;
	}

	protected SecureLong set(SecureLong value)
	{
		setLong(value.getLong());
		return this;
	}

	public long get()
	{
		return getLong();
	}

	public static SecureLong[] array(int n)
	{
		SecureLong[] __array = new SecureLong[n];
		for (int i = 0; i < __array.GetLength(0); i++)
		{
			__array[i] = new SecureLong();
		}
		return __array;
	}

	public static SecureLong[][] array(int n1, int n2)
	{
		SecureLong[][] __array = new SecureLong[n1][];
		for (int i = 0; i < __array.GetLength(0); i++)
		{
			__array[i] = new SecureLong[n2];
			for (int j = 0; j < __array[i].GetLength(0); j++)
			{
				__array[i][j] = new SecureLong();
			}
		}
		return __array;
	}

	public static void arraycopy(SecureLong[] srcArray, int srcIndex, SecureLong[] dstArray, int dstIndex, int length)
	{
		// Fills every null slot of the whole destination, not just the target range, so set has an
		// instance to write into.
		for (int i = 0; i < dstArray.GetLength(0); i++)
		{
			if (dstArray[i] == null)
			{
				dstArray[i] = new SecureLong();
			}
		}
		// When the same array shifts toward higher indices the copy runs backward; copying slots
		// 0..2 to 1..3 forward would overwrite slot 1 before reading it.
		if (srcArray == dstArray && srcIndex < dstIndex)
		{
			for (int i = length - 1; i >= 0; i--)
			{
				dstArray[dstIndex + i].set(srcArray[srcIndex + i]);
			}
			return;
		}
		for (int i = 0; i < length; i++)
		{
			dstArray[dstIndex + i].set(srcArray[srcIndex + i]);
		}
	}
}

/*
 * Keeps a long in memory only XORed with a random mask, beside a plain copy. Each read decodes it
 * and, on a mismatch, bumps a static counter shared by all instances and resyncs the copy, so one
 * change counts once.
 */
using UnityEngine;
using mySystem.common;
using mySystem.util;

public class SecureNumber
{
	protected static UnityEngine.Random random_;
	protected static long hacking_;
	protected long bitmask_;
	protected long original_;
	protected long value_;

	public SecureNumber()
	{
	}

	public SecureNumber(long value)
	{
		setLong(value);
	}

	public SecureNumber(SecureNumber src)
	{
		setLong(src.getLong());
	}

	protected SecureNumber setLong(long value)
	{
		if (random_ == null)
		{
			random_ = new UnityEngine.Random();
		}
		// OR with 34 keeps bits 1 and 5 set, so the mask is never zero.
		bitmask_ = 34 | UnityEngine.Random.Range(0, int.MaxValue);
		original_ = value;
		value_ = generate(value);
		return this;
	}

	protected byte getByte()
	{
		return (byte)getLong();
	}

	protected short getShort()
	{
		return (short)getLong();
	}

	protected int getInt()
	{
		return (int)getLong();
	}

	protected long getLong()
	{
		long value = generate(value_);
		if (value != original_)
		{
			hacking_++;
			original_ = value;
			if (mySystem.common.Config.DEBUG)
			{
				Log.println("ハッキングされました");
			}
		}
		return value;
	}

	private long generate(long value)
	{
		// Equals value ^ bitmask_ and is its own inverse: with mask 34, 5 encodes to 39 and 39
		// decodes back to 5. A default-constructed instance has mask and value 0, so it reads 0.
		return ~(value | ~bitmask_) | value & ~bitmask_;
	}

	public string toString()
	{
		return string.Empty + getLong();
	}

	public static long getHackingCount()
	{
		return hacking_;
	}
}

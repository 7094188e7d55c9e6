using System;

namespace mySystem
{
	// The heap figures of the running program, in bytes (as java.lang.Runtime gives them).
	public class Runtime
	{
		private static Runtime instance_;

		public static Runtime getRuntime()
		{
			if (instance_ == null)
			{
				instance_ = new Runtime();
			}
			return instance_;
		}

		/// <summary>Bytes the heap holds from the system: what the collector has committed, at least what is in use.</summary>
		public long totalMemory()
		{
			return Math.Max(GC.GetGCMemoryInfo().TotalCommittedBytes, GC.GetTotalMemory(false));
		}

		/// <summary>Bytes of totalMemory not in use.</summary>
		public long freeMemory()
		{
			return totalMemory() - GC.GetTotalMemory(false);
		}
	}
}

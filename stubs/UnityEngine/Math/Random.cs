// Part of the Unity engine stand-in: UnityEngine.Random, only the members src/ uses.
using System;

namespace UnityEngine
{
    public sealed class Random
    {
        // The host seeds it through EngineHost.Reset, so that runs repeat.
        internal static System.Random rng = new System.Random(0);

        // 0 to 1, both inclusive, as in Unity.
        public static float value
        {
            get { return rng.Next(0, 0x1000001) / 16777216f; }
        }

        // Both bounds inclusive.
        public static float Range(float min, float max)
        {
            return min + (max - min) * value;
        }

        // min inclusive, max exclusive; min when they are equal; (max, min] when max < min.
        public static int Range(int min, int max)
        {
            if (min < max) return (int)(min + rng.NextInt64((long)max - min));
            if (min > max) return (int)(min - rng.NextInt64((long)min - max));
            return min;
        }
    }
}

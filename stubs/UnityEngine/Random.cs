// Stand-in for UnityEngine.Random (the Unity engine is not available here): one seedable,
// deterministic generator (System.Random behind it). It starts from a fixed seed, so a run is
// repeatable unless the code seeds it from elsewhere. Unity 5 API: seed get/set and InitState.
using System;

namespace UnityEngine
{
    public static class Random
    {
        private const int DefaultSeed = 1;

        private static int s_Seed = DefaultSeed;
        private static System.Random s_Rng = new System.Random(DefaultSeed);

        public static void InitState(int seed)
        {
            s_Seed = seed;
            s_Rng = new System.Random(seed);
        }

        public static int seed
        {
            get { return s_Seed; }
            set { InitState(value); }
        }

        // 0..1, both ends included.
        public static float value
        {
            get { return (float)(s_Rng.Next(0, 16777217) / 16777216.0); }
        }

        // min included, max excluded; min when they are equal; (max, min] when max < min.
        public static int Range(int min, int max)
        {
            if (min < max) return (int)(min + s_Rng.NextInt64((long)max - min));
            if (min > max) return (int)(min - s_Rng.NextInt64((long)min - max));
            return min;
        }

        // Both ends included.
        public static float Range(float min, float max)
        {
            return min + (max - min) * value;
        }
    }
}

// Stand-in for the Unity engine: Random, a seeded xorshift128 generator.
using System;

namespace UnityEngine
{
    public static class Random
    {
        private static uint sX;
        private static uint sY;
        private static uint sZ;
        private static uint sW;

        static Random()
        {
            InitState(Environment.TickCount);
        }

        /// <summary>Re-seeds the generator; the same seed gives the same sequence.</summary>
        public static int seed
        {
            set { InitState(value); }
        }

        public static void InitState(int seed)
        {
            sX = (uint)seed;
            sY = sX * 1812433253u + 1u;
            sZ = sY * 1812433253u + 1u;
            sW = sZ * 1812433253u + 1u;
        }

        private static uint Next()
        {
            uint t = sX ^ (sX << 11);
            sX = sY;
            sY = sZ;
            sZ = sW;
            sW = sW ^ (sW >> 19) ^ t ^ (t >> 8);
            return sW;
        }

        /// <summary>A float in [0, 1], both ends included.</summary>
        public static float value
        {
            get { return (Next() & 0x7FFFFF) / 8388607f; }
        }

        /// <summary>Both ends included.</summary>
        public static float Range(float min, float max)
        {
            return min + (max - min) * value;
        }

        /// <summary>max is excluded; min is returned when min == max.</summary>
        public static int Range(int min, int max)
        {
            if (max > min)
            {
                return (int)(min + (long)(Next() % (uint)((long)max - min)));
            }
            if (max < min)
            {
                return (int)(min - (long)(Next() % (uint)((long)min - max)));
            }
            return min;
        }
    }
}

// Stand-in for UnityEngine.Random (Unity 5): Range (float inclusive, int max-exclusive) and value.
using System;

namespace UnityEngine
{
    public static class Random
    {
        static System.Random rng = new System.Random();

        public static int seed { set { rng = new System.Random(value); } }

        public static float value { get { return (float)rng.NextDouble(); } }

        /// <summary>
        /// NextDouble stays below 1, so this never returns max, unlike Unity, whose float Range
        /// includes max.
        /// </summary>
        public static float Range(float min, float max) { return min + (max - min) * (float)rng.NextDouble(); }

        public static int Range(int min, int max)
        {
            if (max <= min) return min;
            return rng.Next(min, max);
        }
    }
}

// Stand-in for Unity's UnityEngine.Random (plain C#, no engine).
using System;

namespace UnityEngine
{
    public static class Random
    {
        private static int s_Seed = 0;
        private static System.Random s_Rng = new System.Random(0);

        public static int seed
        {
            get { return s_Seed; }
            set
            {
                s_Seed = value;
                s_Rng = new System.Random(value);
            }
        }

        public static float Range(float min, float max)
        {
            // NextDouble stays below 1, so max is never returned, unlike Unity, whose float Range
            // includes max.
            return min + (max - min) * (float)s_Rng.NextDouble();
        }

        public static int Range(int min, int max)
        {
            if (max <= min)
                return min;
            return s_Rng.Next(min, max);
        }

        public static Vector2 insideUnitCircle
        {
            get
            {
                float angle = (float)(s_Rng.NextDouble() * 2.0 * Math.PI);
                float radius = (float)Math.Sqrt(s_Rng.NextDouble());
                return new Vector2((float)Math.Cos(angle) * radius, (float)Math.Sin(angle) * radius);
            }
        }
    }
}

// Stand-in for UnityEngine (Unity engine): Mathf (float maths) and Random (a shared System.Random).
using System;

namespace UnityEngine
{
    public struct Mathf
    {
        public const float PI = 3.14159274f;
        public const float Deg2Rad = PI / 180f;
        public const float Rad2Deg = 180f / PI;
        public static readonly float Epsilon = float.Epsilon;

        public static float Sin(float f) { return (float)Math.Sin(f); }
        public static float Cos(float f) { return (float)Math.Cos(f); }
        public static float Tan(float f) { return (float)Math.Tan(f); }
        public static float Sqrt(float f) { return (float)Math.Sqrt(f); }
        public static float Abs(float f) { return Math.Abs(f); }
        public static int Abs(int value) { return Math.Abs(value); }
        public static float Min(float a, float b) { return a < b ? a : b; }
        public static int Min(int a, int b) { return a < b ? a : b; }
        public static float Max(float a, float b) { return a > b ? a : b; }
        public static int Max(int a, int b) { return a > b ? a : b; }
        public static float Ceil(float f) { return (float)Math.Ceiling(f); }
        public static int CeilToInt(float f) { return (int)Math.Ceiling(f); }
        public static int FloorToInt(float f) { return (int)Math.Floor(f); }
        public static int RoundToInt(float f) { return (int)Math.Round(f); }
        /// <summary>1 for zero and positive values, -1 for negative ones.</summary>
        public static float Sign(float f) { return f >= 0f ? 1f : -1f; }

        public static float Clamp(float value, float min, float max) { return value < min ? min : (value > max ? max : value); }
        public static int Clamp(int value, int min, int max) { return value < min ? min : (value > max ? max : value); }
        public static float Clamp01(float value) { return value < 0f ? 0f : (value > 1f ? 1f : value); }

        public static float Lerp(float a, float b, float t) { return a + (b - a) * Clamp01(t); }
    }

    /// <summary>Random numbers from one shared generator.</summary>
    public sealed class Random
    {
        private static System.Random generator = new System.Random();

        /// <summary>A number in [0, 1], both ends included.</summary>
        public static float value
        {
            get { return (float)(generator.Next() / (double)(int.MaxValue - 1)); }
        }

        /// <summary>A number in [min, max], both ends included.</summary>
        public static float Range(float min, float max) { return min + (max - min) * value; }

        /// <summary>An integer in [min, max): max is excluded; min when the range is empty.</summary>
        public static int Range(int min, int max)
        {
            if (max > min) return min + (int)(generator.NextDouble() * ((long)max - min));
            if (max < min) return min - (int)(generator.NextDouble() * ((long)min - max));
            return min;
        }

        /// <summary>A point inside or on the circle of radius 1, uniformly spread.</summary>
        public static Vector2 insideUnitCircle
        {
            get
            {
                double a = generator.NextDouble() * 2.0 * Math.PI, r = Math.Sqrt(value);
                return new Vector2((float)(r * Math.Cos(a)), (float)(r * Math.Sin(a)));
            }
        }
    }
}

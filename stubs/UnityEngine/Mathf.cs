// Stands in for Unity's UnityEngine.Mathf and UnityEngine.Random.
using System;

namespace UnityEngine
{
    public static class Mathf
    {
        public static int Abs(int value) { return Math.Abs(value); }
        public static float Abs(float f) { return Math.Abs(f); }
        public static float Sqrt(float f) { return (float)Math.Sqrt(f); }
        public static float Atan2(float y, float x) { return (float)Math.Atan2(y, x); }
        public static int Min(int a, int b) { return a < b ? a : b; }
        public static float Min(float a, float b) { return a < b ? a : b; }
        public static int Max(int a, int b) { return a > b ? a : b; }
        public static float Max(float a, float b) { return a > b ? a : b; }

        // Unity rounds halves to even.
        public static int RoundToInt(float f) { return (int)Math.Round(f); }

        public static float Clamp01(float value)
        {
            return value < 0f ? 0f : value > 1f ? 1f : value;
        }

        public static float Clamp(float value, float min, float max)
        {
            return value < min ? min : value > max ? max : value;
        }

        public static float Lerp(float a, float b, float t)
        {
            return a + (b - a) * Clamp01(t);
        }
    }

    public static class Random
    {
        static readonly System.Random sRandom = new System.Random();

        // Max exclusive, as Unity's int overload.
        public static int Range(int min, int max)
        {
            return max <= min ? min : sRandom.Next(min, max);
        }

        // Max inclusive, as Unity's float overload.
        public static float Range(float min, float max)
        {
            return min + (float)sRandom.NextDouble() * (max - min);
        }
    }
}

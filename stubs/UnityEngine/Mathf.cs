// Stands in for UnityEngine.Mathf: Unity's float math helpers, computed for real.
using System;

namespace UnityEngine
{
    public struct Mathf
    {
        public const float PI = (float)Math.PI;
        public const float Infinity = float.PositiveInfinity;
        // Degrees per radian and back: a half turn is PI radians, 180 degrees.
        public const float Deg2Rad = PI / 180f;
        public const float Rad2Deg = 1f / Deg2Rad;

        public static float Sin(float f) { return (float)Math.Sin(f); }
        public static float Cos(float f) { return (float)Math.Cos(f); }
        public static float Tan(float f) { return (float)Math.Tan(f); }
        public static float Acos(float f) { return (float)Math.Acos(f); }
        public static float Atan2(float y, float x) { return (float)Math.Atan2(y, x); }
        public static float Sqrt(float f) { return (float)Math.Sqrt(f); }
        public static float Abs(float f) { return Math.Abs(f); }
        public static int Abs(int value) { return Math.Abs(value); }
        public static float Pow(float f, float p) { return (float)Math.Pow(f, p); }

        public static float Min(float a, float b) { return a < b ? a : b; }
        public static float Max(float a, float b) { return a > b ? a : b; }
        public static int Max(int a, int b) { return a > b ? a : b; }

        public static float Floor(float f) { return (float)Math.Floor(f); }
        public static int RoundToInt(float f) { return (int)Math.Round(f); }


        // Below min gives min, above max gives max; min is tested first, so min wins when min > max.
        public static float Clamp(float value, float min, float max)
        {
            return value < min ? min : (value > max ? max : value);
        }

        public static int Clamp(int value, int min, int max)
        {
            return value < min ? min : (value > max ? max : value);
        }

        public static float Clamp01(float value) { return Clamp(value, 0f, 1f); }

        // Linear interpolation with the fraction kept in [0, 1].
        public static float Lerp(float a, float b, float t)
        {
            float f = Clamp01(t);
            return a + f * (b - a);
        }

        // The fraction at which value lies between a and b, kept in [0, 1]; 0 for an empty span.
        public static float InverseLerp(float a, float b, float value)
        {
            if (a == b) return 0f;
            return Clamp01((value - a) / (b - a));
        }

        // Hermite ease: the fraction f is eased to 3f^2 - 2f^3 (flat at both ends), then used as a linear blend.
        public static float SmoothStep(float from, float to, float t)
        {
            float f = Clamp01(t);
            float eased = f * f * (3f - 2f * f);
            return from + (to - from) * eased;
        }
    }
}

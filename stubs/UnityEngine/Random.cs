// Stands in for UnityEngine.Random: seedable random numbers; the int Range excludes its maximum, the float Range includes it.
namespace UnityEngine
{
    public sealed class Random
    {
        private static System.Random s_Generator = new System.Random();

        // Restarts the sequence: the same seed gives the same numbers again.
        public static void InitState(int seed)
        {
            s_Generator = new System.Random(seed);
        }

        // A float in [0, 1], both ends included.
        public static float value
        {
            get { return (float)(s_Generator.Next() / (double)(int.MaxValue - 1)); }
        }

        public static float Range(float min, float max)
        {
            return min + (max - min) * value;
        }

        public static int Range(int min, int max)
        {
            if (min == max) return min;
            if (min < max) return min + (int)(NextUInt() % (uint)(max - min));
            // Unity answers (max, min] when the bounds are swapped.
            return max + 1 + (int)(NextUInt() % (uint)(min - max));
        }

        private static uint NextUInt()
        {
            return (uint)s_Generator.Next(1 << 16) << 16 | (uint)s_Generator.Next(1 << 16);
        }
    }
}

// Stand-in for the Unity engine (UnityEngine.Random): one shared generator; setting seed restarts it.
namespace UnityEngine
{
    public static class Random
    {
        private static int s_Seed = System.Environment.TickCount;
        private static System.Random s_Random = new System.Random(s_Seed);

        public static int seed
        {
            get { return s_Seed; }
            set
            {
                s_Seed = value;
                s_Random = new System.Random(value);
            }
        }

        // 0 to 1, both ends included.
        public static float value
        {
            get { return (float)((double)s_Random.Next(0, int.MaxValue) / (int.MaxValue - 1)); }
        }

        // Both ends included.
        public static float Range(float min, float max)
        {
            return min + (max - min) * value;
        }

        // min included, max excluded; max below min gives (max, min].
        public static int Range(int min, int max)
        {
            if (min < max)
            {
                return s_Random.Next(min, max);
            }
            if (min == max)
            {
                return min;
            }
            return max + 1 + s_Random.Next(min - max);
        }

        public static int RandomRange(int min, int max)
        {
            return Range(min, max);
        }
    }
}

// Stand-in for UnityEngine's Random (one seeded generator, so runs repeat).
namespace UnityEngine
{
    public static class Random
    {
        static System.Random s_Random = new System.Random(0);

        public static void InitState(int seed)
        {
            s_Random = new System.Random(seed);
        }

        // In [0, 1], both ends included.
        public static float value { get { return s_Random.Next(0, 0x1000001) / (float)0x1000000; } }

        public static float Range(float min, float max)
        {
            return min + (max - min) * value;
        }

        // max excluded; min when the range is empty.
        public static int Range(int min, int max)
        {
            if (min == max) return min;
            return min < max ? s_Random.Next(min, max) : s_Random.Next(max + 1, min + 1);
        }

        public static Vector3 insideUnitSphere
        {
            get
            {
                while (true)
                {
                    Vector3 v = new Vector3(Range(-1f, 1f), Range(-1f, 1f), Range(-1f, 1f));
                    if (v.sqrMagnitude <= 1f) return v;
                }
            }
        }
    }
}

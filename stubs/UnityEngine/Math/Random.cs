// Stand-in for UnityEngine.Random (Unity's static random numbers), backed by a System.Random that InitState reseeds.
namespace UnityEngine
{
    public static class Random
    {
        private static System.Random generator = new System.Random();

        // Reseeds the generator: the same seed gives the same sequence.
        public static void InitState(int seed) { generator = new System.Random(seed); }

        // Random float in [0, 1], both ends included.
        public static float value { get { return generator.Next(0x1000001) / 16777216F; } }

        // Random float in [minInclusive, maxInclusive].
        public static float Range(float minInclusive, float maxInclusive)
        {
            return minInclusive + (maxInclusive - minInclusive) * value;
        }

        // Random int in [minInclusive, maxExclusive); returns min when both are equal,
        // and a value in (maxExclusive, minInclusive] when min is larger, as Unity does.
        public static int Range(int minInclusive, int maxExclusive)
        {
            if (minInclusive < maxExclusive)
                return (int)(minInclusive + (long)(generator.NextDouble() * ((long)maxExclusive - minInclusive)));
            if (minInclusive > maxExclusive)
                return (int)(minInclusive - (long)(generator.NextDouble() * ((long)minInclusive - maxExclusive)));
            return minInclusive;
        }

        // Random point inside (or on) a sphere of radius 1.
        public static Vector3 insideUnitSphere
        {
            get
            {
                while (true)
                {
                    Vector3 p = new Vector3(Range(-1F, 1F), Range(-1F, 1F), Range(-1F, 1F));
                    if (p.sqrMagnitude <= 1F) return p;
                }
            }
        }

        // Random point inside (or on) a circle of radius 1.
        public static Vector2 insideUnitCircle
        {
            get
            {
                while (true)
                {
                    Vector2 p = new Vector2(Range(-1F, 1F), Range(-1F, 1F));
                    if (p.sqrMagnitude <= 1F) return p;
                }
            }
        }
    }
}

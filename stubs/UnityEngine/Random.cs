// Stand-in for UnityEngine.Random (Unity core), headless: seeded, so runs are repeatable (Headless.Reset reseeds).
namespace UnityEngine
{
    public static class Random
    {
        internal const int DefaultSeed = 12345;
        private static System.Random rng = new System.Random(DefaultSeed);

        public static void InitState(int seed)
        {
            rng = new System.Random(seed);
        }

        /// <summary>Integer range: min inclusive, max exclusive (min when max &lt;= min).</summary>
        public static int Range(int minInclusive, int maxExclusive)
        {
            return maxExclusive <= minInclusive ? minInclusive : minInclusive + rng.Next(maxExclusive - minInclusive);
        }
    }
}

// Stand-in for Unity's Random: one shared generator.
namespace UnityEngine
{
    public static class Random
    {
        static readonly System.Random generator = new System.Random();

        /// <summary>Between min (inclusive) and max (exclusive); min when max is not above it.</summary>
        public static int Range(int min, int max) { return min < max ? generator.Next(min, max) : min; }

        /// <summary>Between min and max, both inclusive.</summary>
        public static float Range(float min, float max)
        {
            return min + (max - min) * (float)(generator.Next(0, 16777217) / 16777216.0);
        }
    }
}

// Stand-in for the Unity engine: Random, on a System.Random.
namespace UnityEngine
{
    public static class Random
    {
        static readonly System.Random rng = new System.Random();

        // min and max both included
        public static float Range(float min, float max) => min + (float)rng.NextDouble() * (max - min);

        // max excluded; min when the range is empty
        public static int Range(int min, int max) => max > min ? rng.Next(min, max) : min;

        public static float value => (float)rng.NextDouble();

        public static Vector3 insideUnitSphere
        {
            get
            {
                while (true)
                {
                    var v = new Vector3(Range(-1f, 1f), Range(-1f, 1f), Range(-1f, 1f));
                    if (v.sqrMagnitude <= 1f) return v;
                }
            }
        }
    }
}

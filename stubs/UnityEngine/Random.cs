// Stand-in for the Unity engine: seedable random numbers.
namespace UnityEngine
{
	public static class Random
	{
		static int currentSeed = System.Environment.TickCount;
		static System.Random rng = new System.Random(currentSeed);

		public static int seed
		{
			get { return currentSeed; }
			set { InitState(value); }
		}

		public static void InitState(int seed)
		{
			currentSeed = seed;
			rng = new System.Random(seed);
		}

		// Between 0 and 1.
		public static float value { get { return (float)rng.NextDouble(); } }

		// The maximum is excluded.
		public static int Range(int min, int max) { return max > min ? rng.Next(min, max) : min; }

		public static float Range(float min, float max) { return min + (max - min) * value; }
	}
}

// Stand-in for the engine's UnityEngine.Random: seeded by the host's setting.
namespace UnityEngine
{
	public static class Random
	{
		static System.Random random = new System.Random(0);

		internal static void Seed(int seed)
		{
			random = new System.Random(seed);
		}

		// The maximum is exclusive, as the engine's integer Range.
		public static int Range(int min, int max)
		{
			return max <= min ? min : random.Next(min, max);
		}

		public static float Range(float min, float max)
		{
			return min + (float)random.NextDouble() * (max - min);
		}
	}
}

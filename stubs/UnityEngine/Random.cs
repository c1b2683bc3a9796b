// Stand-in for UnityEngine.Random (Unity 4: seed is a settable property).
namespace UnityEngine
{
	public static class Random
	{
		static System.Random s_random = new System.Random();
		static int s_seed;

		public static int seed
		{
			get { return s_seed; }
			set { s_seed = value; s_random = new System.Random(value); }
		}

		// The maximum is excluded; with max below min the result lies in (max, min].
		public static int Range(int min, int max)
		{
			return max >= min ? s_random.Next(min, max) : min - s_random.Next(min - max);
		}
	}
}

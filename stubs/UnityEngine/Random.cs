// Stand-in for UnityEngine.Random (Unity engine core): a seedable xorshift128 generator with a copyable State, seeded from the clock at start.
using System;

namespace UnityEngine
{
	public static class Random
	{
		[Serializable]
		public struct State
		{
			[SerializeField] internal int s0, s1, s2, s3;
		}

		static State s_State = Seed((int)DateTime.UtcNow.Ticks);
		static State Seed(int seed)
		{
			var s = new State();
			uint x = (uint)seed;
			s.s0 = (int)x; x = x * 1812433253u + 1u;
			s.s1 = (int)x; x = x * 1812433253u + 1u;
			s.s2 = (int)x; x = x * 1812433253u + 1u;
			s.s3 = (int)x;
			return s;
		}
		public static void InitState(int seed) => s_State = Seed(seed);
		public static State state { get => s_State; set => s_State = value; }

		static uint Next()
		{
			uint t = (uint)s_State.s0;
			t ^= t << 11; t ^= t >> 8;
			uint w = (uint)s_State.s3;
			s_State.s0 = s_State.s1; s_State.s1 = s_State.s2; s_State.s2 = (int)w;
			w = w ^ (w >> 19) ^ t;
			s_State.s3 = (int)w;
			return w;
		}
		/// Uniform float in [0, 1] (both ends inclusive).
		public static float value => (Next() & 0x7FFFFFu) / (float)0x7FFFFF;
		public static float Range(float minInclusive, float maxInclusive) => minInclusive + (maxInclusive - minInclusive) * value;
		public static int Range(int minInclusive, int maxExclusive)
		{
			if (minInclusive == maxExclusive) return minInclusive;
			if (maxExclusive < minInclusive) return maxExclusive + 1 + (int)(Next() % (uint)(minInclusive - maxExclusive));
			return minInclusive + (int)(Next() % (uint)((long)maxExclusive - minInclusive));
		}
		public static Vector2 insideUnitCircle
		{
			get
			{
				float a = value * 2f * Mathf.PI, r = Mathf.Sqrt(value);
				return new Vector2(Mathf.Cos(a) * r, Mathf.Sin(a) * r);
			}
		}
	}
}

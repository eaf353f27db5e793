// Stand-in for UnityEngine.Time (Unity engine core): a fixed frame step of 1/60 s scaled by timeScale.
namespace UnityEngine
{
	public static class Time
	{
		public const float FrameStep = 1f / 60f;
		internal static double s_Time, s_Unscaled, s_FixedTime;
		internal static bool s_InFixed;
		static int s_FrameCount;
		public static float timeScale { get; set; } = 1f;
		public static float fixedDeltaTime { get; set; } = 0.02f;
		public static float time => s_InFixed ? (float)s_FixedTime : (float)s_Time;
		public static float deltaTime => s_InFixed ? fixedDeltaTime : FrameStep * timeScale;
		public static float unscaledTime => (float)s_Unscaled;
		public static float unscaledDeltaTime => FrameStep;
		/// <summary>
		/// Counts frame steps in this stub, unlike Unity, which measures real elapsed seconds.
		/// </summary>
		public static float realtimeSinceStartup => (float)s_Unscaled;
		public static int frameCount => s_FrameCount;
		internal static void Advance() { s_Time += FrameStep * timeScale; s_Unscaled += FrameStep; s_FrameCount++; }
	}
}

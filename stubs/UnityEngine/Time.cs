// Stand-in for UnityEngine (Time): a simulated clock; a frame is 1/60 s of unscaled time, fixed steps of 0.02 s of scaled time.
namespace UnityEngine
{
	public static class Time
	{
		internal const double FrameSeconds = 1.0 / 60.0;
		internal static double scaledTime, fixedTimeValue, unscaledTimeValue;
		internal static float frameDelta;
		internal static bool inFixedStep;

		/// <summary>The current scaled time in double precision (fixed time inside a fixed step).</summary>
		internal static double Now => inFixedStep ? fixedTimeValue : scaledTime;

		public static float time => (float)Now;
		public static float deltaTime => inFixedStep ? fixedDeltaTime : frameDelta;
		public static float fixedDeltaTime => 0.02f;
		public static float fixedTime => (float)fixedTimeValue;
		public static float realtimeSinceStartup => (float)unscaledTimeValue;
		public static float timeScale { get; set; } = 1f;

		internal static void Advance()
		{
			unscaledTimeValue += FrameSeconds;
			frameDelta = (float)(FrameSeconds * timeScale);
			scaledTime += FrameSeconds * timeScale;
		}

		internal static void Reset()
		{
			scaledTime = fixedTimeValue = unscaledTimeValue = 0;
			frameDelta = 0; inFixedStep = false;
			timeScale = 1f;
		}
	}
}

// Stand-in for UnityEngine.Time: a fixed step per frame (1/Application.targetFrameRate, 30 fps when unset),
// timeScale scaling deltaTime and time; FixedUpdate steps of fixedDeltaTime on scaled time. Advanced by EngineHost.
namespace UnityEngine
{
	public static class Time
	{
		internal static double s_Time;          // scaled
		internal static double s_UnscaledTime;
		internal static float s_DeltaTime;
		internal static float s_UnscaledDeltaTime;
		internal static double s_FixedAccumulator;
		internal static bool s_InFixedUpdate;
		static float s_TimeScale = 1f;
		static float s_FixedDeltaTime = 0.02f;

		public static float deltaTime { get { return s_InFixedUpdate ? s_FixedDeltaTime : s_DeltaTime; } }
		public static float unscaledDeltaTime { get { return s_UnscaledDeltaTime; } }
		public static float time { get { return (float)s_Time; } }
		/// <summary>
		/// This is the sum of the fixed unscaled steps, not the wall clock as in Unity, so it does
		/// not change within a frame.
		/// </summary>
		public static float realtimeSinceStartup { get { return (float)s_UnscaledTime; } }
		public static int frameCount { get { return EngineHost.FrameCount; } }

		public static float timeScale
		{
			get { return s_TimeScale; }
			set { s_TimeScale = value < 0f ? 0f : value; }
		}

		public static float fixedDeltaTime
		{
			get { return s_FixedDeltaTime; }
			set { s_FixedDeltaTime = value; }
		}

		internal static void Reset()
		{
			s_Time = s_UnscaledTime = s_FixedAccumulator = 0;
			s_DeltaTime = s_UnscaledDeltaTime = 0f;
			s_TimeScale = 1f;
			s_FixedDeltaTime = 0.02f;
			s_InFixedUpdate = false;
		}

		internal static void Advance()
		{
			int fps = Application.targetFrameRate > 0 ? Application.targetFrameRate : 30;
			s_UnscaledDeltaTime = 1f / fps;
			s_DeltaTime = s_UnscaledDeltaTime * s_TimeScale;
			s_UnscaledTime += s_UnscaledDeltaTime;
			s_Time += s_DeltaTime;
			s_FixedAccumulator += s_DeltaTime;
		}
	}
}

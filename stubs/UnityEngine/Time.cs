// Stand-in for the Unity engine: UnityEngine.Time, the frame clock advanced by Engine.Step (1/30 s a frame).
namespace UnityEngine
{
	public static class Time
	{
		internal const double FrameSeconds = 1.0 / 30.0;

		public static float timeScale = 1f;
		static double clock, realClock;

		public static float time { get { return (float)clock; } }
		public static float deltaTime { get; private set; }
		public static float unscaledDeltaTime { get; private set; }
		/// <summary>
		/// Grows by 1/30 s per stepped frame, not by wall-clock time as in Unity.
		/// </summary>
		public static float realtimeSinceStartup { get { return (float)realClock; } }
		internal static int frameCount;

		internal static void Advance()
		{
			frameCount++;
			unscaledDeltaTime = (float)FrameSeconds;
			deltaTime = (float)(FrameSeconds * timeScale);
			clock += (double)FrameSeconds * timeScale;
			realClock += FrameSeconds;
		}

		internal static void Reset()
		{
			timeScale = 1f;
			deltaTime = unscaledDeltaTime = 0f;
			clock = realClock = 0;
			frameCount = 0;
		}
	}
}

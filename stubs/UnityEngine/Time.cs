// Stand-in for the Unity engine: UnityEngine.Time, the frame clock advanced by Engine.Step (1/30 s a frame).
namespace UnityEngine
{
	public static class Time
	{
		internal const float FrameSeconds = 1f / 30f;

		public static float timeScale = 1f;
		public static float time { get; private set; }
		public static float deltaTime { get; private set; }
		public static float unscaledDeltaTime { get; private set; }
		public static float realtimeSinceStartup { get; private set; }
		internal static int frameCount;

		internal static void Advance()
		{
			frameCount++;
			unscaledDeltaTime = FrameSeconds;
			deltaTime = FrameSeconds * timeScale;
			time += deltaTime;
			realtimeSinceStartup += FrameSeconds;
		}

		internal static void Reset()
		{
			timeScale = 1f;
			time = deltaTime = unscaledDeltaTime = realtimeSinceStartup = 0f;
			frameCount = 0;
		}
	}
}

// Stand-in for the Unity engine: UnityEngine.Screen, a 640x1136 portrait phone screen (nothing is shown).
namespace UnityEngine
{
	public static class Screen
	{
		public static int width { get { return 640; } }
		public static int height { get { return 1136; } }
		public static bool fullScreen = true;
		public static int sleepTimeout = SleepTimeout.SystemSetting;
	}
}

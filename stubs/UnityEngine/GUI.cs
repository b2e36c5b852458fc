// Stand-in for the Unity engine: UnityEngine.GUI (plain: nothing is drawn).
namespace UnityEngine
{
	public static class GUI
	{
		public static void Box(Rect position, string text) { }

		public static void Label(Rect position, string text, GUIStyle style) { }
	}
}

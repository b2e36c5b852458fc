// Stand-in for the Unity engine: UnityEngine.GUIStyle and GUIStyleState, immediate-mode GUI styles (plain: nothing is drawn).
namespace UnityEngine
{
	public class GUIStyle
	{
		public int fontSize;
		public FontStyle fontStyle;
		public GUIStyleState normal = new GUIStyleState();
	}

	public class GUIStyleState
	{
		public Color textColor = Color.black;
	}
}

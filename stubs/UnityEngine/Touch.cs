// Stand-in for the Unity engine: UnityEngine.Touch, one finger on the screen.
namespace UnityEngine
{
	public struct Touch
	{
		public TouchPhase phase { get; set; }
		public Vector2 position { get; set; }
	}
}

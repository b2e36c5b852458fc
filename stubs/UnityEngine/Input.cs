// Stand-in for the Unity engine: UnityEngine.Input (plain: no device here, so no touch and no mouse press).
namespace UnityEngine
{
	public static class Input
	{
		public static int touchCount { get { return 0; } }

		public static Touch GetTouch(int index) { throw new System.ArgumentException("Index out of bounds."); }

		public static bool GetMouseButtonDown(int button) { return false; }

		public static Vector3 mousePosition { get { return Vector3.zero; } }
	}
}

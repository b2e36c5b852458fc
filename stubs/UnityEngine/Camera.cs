// Stand-in for the Unity engine: UnityEngine.Camera, an orthographic camera mapping world to screen (plain: nothing is drawn).
namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public Rect rect = new Rect(0f, 0f, 1f, 1f);
		public float orthographicSize = 1f;

		public static Camera main
		{
			get
			{
				foreach (Camera c in FindObjectsOfType(typeof(Camera))) if (c.tag == "MainCamera") return c;
				return null;
			}
		}

		float Unit { get { return Screen.height * rect.height / (2f * orthographicSize); } }

		/// <summary>
		/// Always orthographic and unrotated, unlike Unity's camera, which also handles perspective
		/// and its own rotation.
		/// </summary>
		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			var p = position - transform.position;
			return new Vector3(Screen.width * (rect.x + rect.width * 0.5f) + p.x * Unit, Screen.height * (rect.y + rect.height * 0.5f) + p.y * Unit, p.z);
		}

		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			float x = (position.x - Screen.width * (rect.x + rect.width * 0.5f)) / Unit;
			float y = (position.y - Screen.height * (rect.y + rect.height * 0.5f)) / Unit;
			return transform.position + new Vector3(x, y, position.z);
		}
	}
}

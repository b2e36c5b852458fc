// Stand-in for the Unity engine: UnityEngine.BoxCollider (plain: no physics).
namespace UnityEngine
{
	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = Vector3.one;
	}
}

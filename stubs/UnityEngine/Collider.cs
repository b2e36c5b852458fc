// Stand-in for the Unity engine: UnityEngine.Collider, the touchable area of an object (plain: no physics).
namespace UnityEngine
{
	public class Collider : Component
	{
		public bool enabled = true;
	}
}

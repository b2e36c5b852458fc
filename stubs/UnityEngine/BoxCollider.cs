// Stand-in for the Unity engine: UnityEngine.BoxCollider (plain: no physics).
namespace UnityEngine
{
	public class BoxCollider : Collider
	{
	}
}

// Stand-in for the Unity engine: UnityEngine.Texture2D (plain: no pixels).
namespace UnityEngine
{
	public class Texture2D : Texture
	{
	}
}

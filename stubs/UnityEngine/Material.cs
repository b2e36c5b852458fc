// Stand-in for the Unity engine: UnityEngine.Material, a render material (plain: nothing is drawn).
namespace UnityEngine
{
	public class Material : Object
	{
		public Texture mainTexture;
		public int renderQueue = -1;
	}
}

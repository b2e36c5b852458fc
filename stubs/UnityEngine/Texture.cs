// Stand-in for the Unity engine: UnityEngine.Texture, an image asset (plain: no pixels).
namespace UnityEngine
{
	public class Texture : Object
	{
		public FilterMode filterMode = FilterMode.Bilinear;
		public int anisoLevel = 1;
	}
}

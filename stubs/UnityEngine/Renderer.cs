// Stand-in for the Unity engine: UnityEngine.Renderer (plain: nothing is drawn; reading material gives this renderer its own copy, as Unity does).
namespace UnityEngine
{
	public class Renderer : Component
	{
		Material instance;

		public Material sharedMaterial;

		public Material material {
			get {
				if (instance == null) {
					instance = new Material();
					if (sharedMaterial != null) {
						instance.mainTexture = sharedMaterial.mainTexture;
						instance.renderQueue = sharedMaterial.renderQueue;
					}
					sharedMaterial = instance;
				}
				return instance;
			}
		}
	}
}

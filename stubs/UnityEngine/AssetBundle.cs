// Stand-in for the Unity engine: UnityEngine.AssetBundle. Bundles are engine files this stand-in cannot read: a bundle
// file that exists opens, and holds no assets.
using System.IO;

namespace UnityEngine
{
	public class AssetBundle : Object
	{
		public Object mainAsset { get { return null; } }

		public static AssetBundle LoadFromFile(string path)
		{
			if (!File.Exists(path)) { Debug.LogError("Unable to open archive file: " + path); return null; }
			Debug.Log("AssetBundle.LoadFromFile: " + path + " is an engine bundle, it opens with no assets");
			return new AssetBundle { name = Path.GetFileName(path) };
		}

		public Object[] LoadAllAssets() { return new Object[0]; }

		public Object LoadAsset(string name) { return null; }

		public void Unload(bool unloadAllLoadedObjects) { destroyed = true; }
	}
}

// Stand-in for the Unity engine: UnityEngine.Caching, the asset bundle cache, here the files of Application.temporaryCachePath.
using System.IO;

namespace UnityEngine
{
	public static class Caching
	{
		public static bool CleanCache()
		{
			var dir = new DirectoryInfo(Application.temporaryCachePath);
			foreach (var f in dir.GetFiles()) f.Delete();
			foreach (var d in dir.GetDirectories()) d.Delete(true);
			return true;
		}
	}
}

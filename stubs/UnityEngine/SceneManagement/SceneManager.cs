// Stand-in for the Unity engine: UnityEngine.SceneManagement.SceneManager. Scenes are engine assets and are not written:
// loading one logs it and ends at once (Single mode first destroys the objects not kept by DontDestroyOnLoad).
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
	public static class SceneManager
	{
		static readonly List<string> loaded = new List<string> { "Main" };

		public static int sceneCount { get { return loaded.Count; } }

		public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode)
		{
			Debug.Log("SceneManager: scene " + sceneName + " is an engine asset, nothing of it is loaded");
			if (mode == LoadSceneMode.Single) {
				Engine.UnloadScene();
				loaded.Clear();
			}
			loaded.Add(sceneName);
			return new AsyncOperation(true);
		}

		public static bool UnloadScene(string sceneName) { return loaded.Remove(sceneName); }

		internal static void Reset()
		{
			loaded.Clear();
			loaded.Add("Main");
		}
	}
}

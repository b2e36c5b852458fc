using System.IO;
using System.Runtime.CompilerServices;
using UnityEngine;

// The start's scene for the model tests, with GameCore's Start (which opens the title) kept from
// running, so only the coroutines a test starts run on the frame loop.
static class ModelTestScene
{
	public static void Build()
	{
		Engine.Reset();
		PlayerPrefs.DeleteAll();
		if (Directory.Exists(GameDefine.DataPath)) Directory.Delete(GameDefine.DataPath, true);
		GameApi.url = "http://127.0.0.1:9/";
		Scene.Build();
		GameCore.instance.enabled = false;
	}

	public static string Data(string name, [CallerFilePath] string src = "")
	{
		return File.ReadAllText(Path.Combine(Path.GetDirectoryName(src), "Data", name));
	}
}

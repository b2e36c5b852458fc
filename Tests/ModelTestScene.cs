using System.IO;
using System.Runtime.CompilerServices;
using UnityEngine;

// The part of the main scene the model tests need: GameCore (its Start, which opens the title,
// is kept from running) with Controllers, and the GameManager singleton.
static class ModelTestScene
{
	public static void Build()
	{
		Engine.Reset();
		GameApi.url = "http://127.0.0.1:9/";
		GameObject core = new GameObject("GameCore");
		new GameObject("Controllers").transform.SetParent(core.transform);
		new GameObject("Main").transform.SetParent(core.transform);
		GameCore gameCore = core.AddComponent<GameCore>();
		Assert(GameCore.instance == gameCore);
		gameCore.enabled = false;
		new GameObject("GameManager").AddComponent<GameManager>();
	}

	static void Assert(bool ok)
	{
		if (!ok) throw new System.InvalidOperationException("scene");
	}

	public static string Data(string name, [CallerFilePath] string src = "")
	{
		return File.ReadAllText(Path.Combine(Path.GetDirectoryName(src), "Data", name));
	}
}

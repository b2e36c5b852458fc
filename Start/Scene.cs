// The start: the main scene's root objects, made as the game's code finds them (by name, path and Instance).
using System;
using UnityEngine;

public static class Scene
{
	static readonly string[] coreChildren = { "Main", "Fix", "Front", "ACamera", "Controllers", "PanelObjects" };

	/// <summary>
	/// Makes GameCore with its children and the singletons; their components are found by type
	/// name, as the engine does when it loads a scene.
	/// </summary>
	public static GameObject Build()
	{
		GameObject core = new GameObject("GameCore");
		foreach (string name in coreChildren) {
			new GameObject(name).transform.SetParent(core.transform);
		}
		core.transform.Find("ACamera").gameObject.AddComponent<Camera>();
		Root("GameManager", "LocalNotificationObject", "GameManager");
		Root("SoundManager", "SoundManager");
		Root("CacheTextureManager", "CacheTextureManager");
		Root("ClickManager", "ClickManager");
		Root("GameStoryManager", "GameStoryManager");
		core.AddComponent(GameType("GameCore"));
		return core;
	}

	static void Root(string name, params string[] components)
	{
		GameObject obj = new GameObject(name);
		foreach (string component in components) {
			obj.AddComponent(GameType(component));
		}
	}

	static Type GameType(string name)
	{
		Type type = Type.GetType(name + ", Assembly-CSharp") ?? Type.GetType(name + ", Stubs");
		if (type == null) {
			throw new TypeLoadException(name + " is not in the build yet");
		}
		return type;
	}
}

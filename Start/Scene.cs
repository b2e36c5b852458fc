// The start: the main scene's root objects, made as the game's code finds them (by name, path and Instance).
using UnityEngine;

public static class Scene
{
	static readonly string[] coreChildren = { "Main", "Fix", "Front", "ACamera", "Controllers", "PanelObjects" };

	/// <summary>
	/// GameCore with its children (ACamera holding the camera ClickManager reads) and the
	/// singletons; GameManager's Awake needs its LocalNotificationObject beside it.
	/// </summary>
	public static GameObject Build()
	{
		GameObject core = new GameObject("GameCore");
		foreach (string name in coreChildren) {
			new GameObject(name).transform.SetParent(core.transform);
		}
		core.transform.Find("ACamera").gameObject.AddComponent<Camera>();
		// NGUI's root of the screens, which GameStoryManager hides while a story plays
		core.AddComponent<UIRoot>();
		GameObject manager = new GameObject("GameManager");
		manager.AddComponent<LocalNotificationObject>();
		manager.AddComponent<GameManager>();
		new GameObject("SoundManager").AddComponent<SoundManager>();
		new GameObject("CacheTextureManager").AddComponent<CacheTextureManager>();
		new GameObject("ClickManager").AddComponent<ClickManager>();
		new GameObject("GameStoryManager").AddComponent<GameStoryManager>();
		core.AddComponent<GameCore>();
		return core;
	}
}

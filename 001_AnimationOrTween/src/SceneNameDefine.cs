/// <summary>
/// These strings have to match the scene names used when scenes are loaded by name.
/// </summary>
public static class SceneNameDefine {
	/// <summary>
	/// タイトル画像
	/// </summary>
	public const string Start = "Start";

	/// <summary>
	/// おまけ
	/// </summary>
	public const string GameStory = "GameStory";
}

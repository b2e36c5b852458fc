/// <summary>
/// バージョン状態 (UserController: 1 と 3 はそのまま遊べる)
/// </summary>
public enum VersionStatus
{
	NORMAL = 1,
	REVIEW = 3,
}

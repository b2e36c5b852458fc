/// <summary>
/// ミッションカテゴリ
/// </summary>
public static class MissionCategory
{
	public const int Normal  = 1;
	public const int Special = 2;
	public const int Daily   = 3;
	public const int Event   = 4;
	/// <summary>
	/// MAX is 5, one above the highest category, Event at 4.
	/// </summary>
	public const int MAX     = 5;
}

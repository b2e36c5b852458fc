/// <summary>
/// ミッションのカテゴリー (MissionCategory)
/// </summary>
public enum MissionCategoryId
{
	/// <summary>
	/// Each value equals its MissionCategory constant, and ACHIVEMENT maps to Special.
	/// </summary>
	NORMAL = MissionCategory.Normal,
	ACHIVEMENT = MissionCategory.Special,
	DAILY = MissionCategory.Daily,
	EVENT = MissionCategory.Event,
}

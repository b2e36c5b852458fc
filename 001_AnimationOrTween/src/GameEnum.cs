/// <summary>
/// 種別の定義
/// </summary>
public class GameEnum
{
	// 得意武器 (good_weapon, 0 はなし)
	public enum ARMS_TYPE
	{
		ARMS_TYPE_NONE = 0,
	}

	// 町の開放条件 (MasterTownModel.needType)
	public enum COND_CATEGORY2
	{
		CATEGORY2_DUNGEON_RANK = TownNeedType.DungeonClear,
	}
}

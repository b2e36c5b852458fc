/// <summary>
/// 蓬莱装備作成条件タイプ
/// </summary>
public static class TownNeedType
{
	// なし
	public const int None			= 99;
	// アリーナランク
	public const int ArenaRank		= 1;
	// ユーザーランク
	public const int UserRank		= 2;
	// ダンジョンクリア必要
	public const int DungeonClear	= 3;
}

using UnityEngine;

/// <summary>
/// ゲームワールド
/// </summary>
public class GameWorld
{
	/// <summary>
	/// 今クリアしたダンジョンのid
	/// </summary>
	public static int clearDungeonId = -1;

	/// <summary>
	/// The is first clear.
	/// </summary>
	public static bool isFirstClear = false;

	/// <summary>
	/// The last challenge dungeon.
	/// </summary>
	public static MasterDungeonModel lastChallengeDungeon;
}

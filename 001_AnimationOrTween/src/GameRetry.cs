/*
 * Holds static retry state: retryStatus names which operation to run again, and the static fields
 * carry that operation's arguments until Reset clears them.
 */
using UnityEngine;

public class GameRetry 
{
	public static RetryStatus retryStatus;

	/// <summary>
	/// 引数のデータ群
	/// </summary>
	public static MasterArenaTradeMedalModel 	trade;
	public static int 							rank;
	public static int 							count;
	public static int 							type;
	public static MasterQuestModel				masterQuest;
	public static MasterStoneModel				masterStone;
	public static UserUnitModel					userUnit;
	public static int							crystal;
	public static int[]							equips;
	public static int							userId;

	/// <summary>
	/// None is the idle value that Reset restores; each other member names one step that can be
	/// retried.
	/// </summary>
	public enum RetryStatus
	{
		None,
		WakeStart,
		LoadMedal,
		TradeExecute,
		LoadRivals,
		LoadRival,
		RankBattle,
		RankUpBattle,
		RankUpBattleConfirm,
		CoopDataLoad,
		BattleExecute,
		BattleReserveRevive,
		BattleRevive,
		BattleResult,
		CoinDataLoad,
		CoinExecutePhase2,
		CoinShopDataLoad,
		ComposeExecute,
		CrystalExecute,
		CrystalEquip,
		DungeonEnd,
		EquipExecute,
		EvolutionExecute,
		FriendBattle,
		FriendBattleRequest,
		FriendSearch,
		FriendRequest,
		FriendApply,
		FriendReject,
		FriendRemove,
		HomeOrderDataLoad,
		TutorialNext,
		WorldHelper,
		WorldExecute,
		CasinoDataLoad,
	}

	/// <summary>
	/// rank is not cleared here, so it keeps its last value across resets.
	/// </summary>
	public static void Reset()
	{
		retryStatus = RetryStatus.None;
		count = 0;
		type = 0;
		trade = null;
		masterQuest = null;
		masterStone = null;
		userUnit = null;
		crystal = 0;
		equips = null;
		userId = 0;
	}
}

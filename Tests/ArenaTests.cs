/*
 * Runs ArenaController's jobs on the battle-flow scene: each test starts a coroutine with Run,
 * often until a screen component shows. It then checks the forms sent (SentAll), BaseGameBattle's
 * static battle state and the user model. StartRankBattle is the shared path for rank battles,
 * loading rival 2 to the confirm screen and then starting the battle. SetRank overwrites the rank
 * data where a test needs other BP or points.
 */
using System.Collections;
using UnityEngine;
using Xunit;

// The arena (rank battles, rank-up battles, medal trade, ranking) and the challenge battles.
public class ArenaTests : BattleFlowScene
{
	/// <summary>
	/// The given fields are wrapped in a user_arena_battle_rank object and applied as user data,
	/// replacing the rank the scene loaded.
	/// </summary>
	static void SetRank(string rank)
	{
		GameValue.SetDataForUser(new JsonObject("{\"user_arena_battle_rank\":{" + rank + "}}"));
	}

	void StartRankBattle()
	{
		// The rival is loaded first; the rank battle that follows is sent against the rival this
		// picks (id 9, as the next test checks).
		Run(C<ArenaController>().LoadRival(2), () => Shown<ArenaConfirmAction>());
		Run(C<ArenaController>().RankBattle(), () => Shown<ArenaBattleStartAction>());
	}

	[Fact]
	public void AFirstVisitIsReportedThenGuided()
	{
		Run(C<ArenaController>().Top(), () => Shown<ArenaTopAction>());
		Run(C<ArenaController>().First());

		// The first-access report carries type arena, and the user's first-visit flag is cleared.
		Assert.Equal("arena", SentAll("tutorial/first_access")[0]["type"]);
		Assert.False(UserModel.myUser.isFirstForArena);
		Assert.True(Shown<TutorialFirstAccessAction>());
	}

	[Fact]
	public void ARankBattleIsFoughtAgainstTheChosenRivalsUnits()
	{
		StartRankBattle();

		Assert.Equal("2", SentAll("battle/rival")[0]["rank"]);
		var execute = SentAll("battle/arena_execute")[0];
		// The request carries party 1, type 1 for a rank battle, and 9 as both rival id and rival
		// user id.
		Assert.Equal(new[] { "1", "1", "9", "1", "9" }, new[] { execute["select_number"], execute["type"], execute["rival_id"], execute["rival_type"], execute["rival_user_id"] });
		Assert.True(BaseGameBattle.isRankBattle);
		Assert.Equal("ライバル", BaseGameBattle.enemyDisplayName);
		// The enemies are the rival's units by master id (91 and 92), while the player side is the
		// scene's party of two.
		Assert.Equal(new[] { 91, 92 }, BaseGameBattle.GetUnitByEnemies().ConvertAll(x => x.masterId).ToArray());
		Assert.Equal(2, BaseGameBattle.GetUnitByPlayers().Count);
	}

	[Fact]
	public void WithoutBpARankBattleOffersTheShopAndSendsNothing()
	{
		// With now_bp at 0 the job shows a warning instead of sending the execute request.
		SetRank("\"rank\":1,\"now_bp\":0,\"battle_lastdate\":\"2037/01/01 00:00:00\"");
		// No rival was loaded in this test, so one is set directly.
		GameValue.selectRival = new JsonObject("{\"id\":\"9\"}");
		Run(C<ArenaController>().RankBattle());

		Assert.Empty(SentAll("battle/arena_execute"));
		Assert.True(Shown<WarningAction>());
	}

	[Fact]
	public void ARankBattleLeavesTheBpOfTheRankTheServerAnswered()
	{
		Serve("battle/arena_execute", "{\"status\":true,\"user_arena_action\":{\"type\":1,\"party_number\":1,\"token\":\"a1\"},"
			+ "\"user_arena_battle_rank\":{\"rank\":1,\"now_bp\":0,\"battle_lastdate\":\"2037/01/01 00:00:00\"}}");
		// The local rank has 4 BP but the answer says 0, so the BP afterward must come from the
		// answer.
		SetRank("\"rank\":1,\"now_bp\":4,\"battle_lastdate\":\"2020/01/01 00:00:00\"");
		StartRankBattle();

		Assert.Equal(0, UserModel.myUser.arenaNowBp);
	}

	[Fact]
	public void AnEmptyHelpMessageListGivesTheClicksBack()
	{
		// the scene's event camera, and the screen's prefab with its message panel
		UICamera camera = CustomGameObject.FindChild(GameCore.instance.gameObject, "ACamera").AddComponent<UICamera>();
		// A Main/BottomAnchor/MessagePanel/Label chain is built on the loaded prefab: each level
		// is created under the current object, then looked up by name to step one level down.
		GameObject prefab = Resources.Load<GameObject>("UI/Arena/ArenaTop"), child = prefab;
		foreach (string name in new[] { "Main", "BottomAnchor", "MessagePanel", "Label" }) {
			new GameObject(name).transform.SetParent(child.transform);
			child = CustomGameObject.FindChild(child, name);
		}
		child.AddComponent<UILabel>();
		Run(C<ArenaController>().Top(), () => Shown<ArenaTopAction>());
		// The added chain is removed from the loaded prefab so later loads of ArenaTop are
		// unchanged.
		Object.DestroyImmediate(CustomGameObject.FindChild(prefab, "Main"));
		// An empty message list must still leave touch enabled on the camera.
		Serve("message/arena", "{\"status\":true,\"message\":[]}");
		Run(GameCore.instance.Main.GetComponentInChildren<ArenaTopAction>().ExecuteMessage());

		Assert.True(camera.useTouch);
	}

	[Fact]
	public void TheRankBattlesResultKeepsTheOldRankForItsScreen()
	{
		StartRankBattle();
		BattleAction.Instance = null;
		Run(C<BattleController>().Result((int)BaseBattleController.ResultType.Win));

		// A win moves the rank from 1 to 2 while prevRank keeps 1, and the rival list and
		// rank-battle flag are cleared.
		Assert.Equal(1, GameValue.prevRank);
		Assert.Equal(2, UserModel.myUser.arenaBattleRank);
		Assert.Null(GameValue.Rivals);
		Assert.False(UserModel.myUser.isRankBattle);
	}

	[Fact]
	public void TheRivalsAreKeptForTheirList()
	{
		Run(C<ArenaController>().LoadRivals(3), () => Shown<ArenaRivalAction>());

		Assert.Equal("3", SentAll("battle/rivals")[0]["rank"]);
		Assert.Equal(2, GameValue.Rivals.GetList().Count);
	}

	[Fact]
	public void ARankUpBattleNeedsThePointsThenIsSentWithoutARival()
	{
		Run(C<ArenaController>().RankUpBattleInfo(), () => Shown<ArenaRankUpInfoAction>());
		// Without enough points the rank-up battle sends nothing; now_point 100 then lets it
		// through.
		Run(C<ArenaController>().RankUpBattle());
		Assert.Empty(SentAll("battle/arena_execute"));

		SetRank("\"rank\":1,\"now_point\":100");
		Run(C<ArenaController>().RankUpBattle(), () => SentAll("battle/arena_execute").Count > 0);
		Assert.Equal("2", SentAll("battle/arena_execute")[0]["type"]);
		// A rank-up battle is type 2 and carries no rival fields.
		Assert.False(SentAll("battle/arena_execute")[0].ContainsKey("rival_id"));
	}

	[Fact]
	public void ARankUpBattleHasNoTurnLimit()
	{
		SetRank("\"rank\":1,\"now_point\":100");
		// The troops value 201_201 gives the two enemies counted below.
		Serve("battle/arena_execute", "{\"status\":true,\"user_arena_action\":{\"type\":2,\"party_number\":1,\"troops\":\"201_201\"}}");
		Run(C<ArenaController>().RankUpBattle(), () => Shown<ArenaBattleStartAction>());

		Assert.True(BaseGameBattle.isRankUpBattle);
		Assert.Equal(2, BaseGameBattle.GetUnitByAliveEnemies().Count);
		// CheckPlayerLose stays false in a rank-up battle.
		Assert.False(BaseGameBattle.CheckPlayerLose());
	}

	[Fact]
	public void MedalsAreTradedFromTheLoadedList()
	{
		Run(C<ArenaController>().LoadMedal(), () => Shown<ArenaTradeListAction>());
		// Trades 2 of medal trade 1; 4 medals remain afterward.
		Run(C<ArenaController>().TradeExecute(MasterArenaTradeMedalModel.Find(x => x.id == 1), 2));

		Assert.Equal("2", SentAll("arena/trade_medal")[0]["count"]);
		Assert.Equal(4, UserModel.myUser.arenaMedal);
	}

	[Fact]
	public void AnEndedMedalTradeIsNotListed()
	{
		// now_date is noon of the first day: trade 1 began that midnight and runs on, while trade
		// 2 ended at that same midnight, so Open keeps only id 1.
		Serve("arena/get_arena_trade_medal_info", "{\"status\":true,\"now_date\":\"2020/01/01 12:00:00\",\"master_arena_trade_medal\":[{\"id\":1,\"start_date\":\"2020/01/01 00:00:00\",\"end_date\":\"2037/12/31 00:00:00\"},{\"id\":2,\"start_date\":\"2019/01/01 00:00:00\",\"end_date\":\"2020/01/01 00:00:00\"}]}");
		Run(C<ArenaController>().LoadMedal(), () => Shown<ArenaTradeListAction>());

		Assert.Equal(new[] { 1 }, MasterArenaTradeMedalModel.Open().ConvertAll(x => x.id).ToArray());
	}

	[Fact]
	public void TheRankingIsKeptForItsScreen()
	{
		Run(C<ArenaController>().ArenaRankingTop(), () => Shown<ArenaRankingAction>());

		// The ranking is looked up by user id 9, the rival in first place.
		RankingDataModel.UserRankingDatas rival = RankingDataModel.GetUserRankingDatas(9);
		Assert.Equal(1, rival.rankingNum);
		Assert.Equal("ライバル", rival.userStatus.GetString("name"));
	}

	[Fact]
	public void AChallengeFightsTheArenaTroopsWithTheServersOptions()
	{
		Run(C<ArenaController>().Challenge(2), () => Shown<BattleAction>());

		// Difficulty 2 is sent; the win bonus, phase count and single enemy come from the
		// challenge answer.
		Assert.Equal("2", SentAll("challenge/execute")[0]["difficulty"]);
		Assert.Equal(100, GameChallenge.battleWinBonus);
		Assert.True(BaseGameBattle.isChallengeBattle);
		Assert.Equal(2, BaseGameBattle.phaseMax);
		Assert.Single(BaseGameBattle.GetUnitByEnemies());
	}

	[Fact]
	public void AChallengesResultIsSentWithItsScoreThenTheInfoReopens()
	{
		Run(C<ArenaController>().Challenge(1), () => Shown<BattleAction>());
		BattleAction.Instance = null;
		// The score is set by hand before the result so the request can be checked to carry it as
		// text.
		BaseGameBattle.score = 1200;
		Run(C<BattleController>().Result((int)BaseBattleController.ResultType.Win), () => SentAll("challenge/result").Count > 0);
		Assert.Equal("1200", SentAll("challenge/result")[0]["score"]);

		// After End the challenge flag is cleared and the challenge info screen comes back.
		Run(C<ArenaController>().End(), () => Shown<ArenaChallengeInfoAction>());
		Assert.False(UserModel.myUser.isChallengeBattle);
	}

	[Fact]
	public void TheScreensOpenOnMain()
	{
		Opens<WebViewWindowAction>(C<ArenaController>().Infomation());
		Opens<ArenaRankSelectAction>(C<ArenaController>().RankSelect());
		Opens<ArenaResultAction>(C<ArenaController>().Result(1, "{}"));
		Opens<ArenaRankUpAction>(C<ArenaController>().RankUpResult(1));
		Opens<ArenaRankingDetailAction>(C<ArenaController>().CreateRankingDetail(new RankingDataModel.UserRankingDatas()));
	}

	void Opens<T>(IEnumerator flow) where T : Component
	{
		// Runs the job until the component shows or 300 steps pass, then asserts with the type's
		// name as the message so a failure names the screen.
		Run(flow, () => Shown<T>(), 300);
		Assert.True(Shown<T>(), typeof(T).Name);
	}

	[Fact]
	public void AReloadedRankTableHasItsOwnTopRank()
	{
		SetRank("\"rank\":2,\"now_point\":200");
		// With the scene's table, rank 2 at 200 points is the last rank.
		Assert.True(MasterArenaBattleRankModel.IsLastArenaBattleRankAndPoint());
		// Reloading the master with a rank 3 row means rank 2 is no longer the last, so the check
		// must read the new table.
		GameValue.SetDataForMaster(new JsonObject("{\"master_arena_battle_rank\":[{\"id\":1,\"rank\":1},{\"id\":2,\"rank\":2,\"need_point\":200},{\"id\":3,\"rank\":3,\"need_point\":300}]}"));

		Assert.False(MasterArenaBattleRankModel.IsLastArenaBattleRankAndPoint());
	}
}

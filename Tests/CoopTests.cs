/*
 * Runs BattleUnionController's co-op coroutines through the scene's Run helper. After each one it
 * checks the form posted to the battle_server or tutorial scene, read back through SentAll, and
 * the models and BaseGameBattle statics the answer filled. LoadList and StartCoop are shared
 * preparations. The list load fills the event, history and help models that later lookups find by
 * id. StartCoop enters a coop battle whose enemies the sync, damage and ending tests act on. Most
 * flows are run until a screen is shown or a request has gone out, because they continue past
 * their first request.
 */
using System.Collections;
using UnityEngine;
using Xunit;

// Co-op battles: the list and its rooms, starting, joining and leaving a battle, help requests and
// the result.
public class CoopTests : BattleFlowScene
{
	/// <summary>
	/// Waits until the list screen is shown, so the event, history and help models its answer fills
	/// are in place before the caller looks them up.
	/// </summary>
	void LoadList()
	{
		Run(C<BattleUnionController>().DataLoad(), () => Shown<CoopListAction>());
	}

	/// <summary>
	/// Starts event 1 with troops "201_201" and waits for the battle screen; its enemies are the
	/// ones the damage test hits as enemies[0] and enemies[1].
	/// </summary>
	void StartCoop()
	{
		Run(C<BattleUnionController>().Execute(new CoopMasterEventModel(new JsonObject("{\"id\":1,\"troops\":\"201_201\"}").GetObject())), () => Shown<BattleAction>());
	}

	[Fact]
	public void TheListLoadsTheEventsRoomsAndHistory()
	{
		LoadList();

		CoopMasterEventModel coop = CoopMasterEventModel.Find(x => x.id == 1);
		Assert.Equal("魔王討伐", coop.title);
		// The list answer links event 1 to history 12, which the retry test enters, and help room
		// 21, which the join test enters.
		Assert.Equal(12, coop.coopMyHistory.id);
		Assert.Equal(21, CoopGameHelpModel.Find(x => x.coopMasterEventId == 1).id);
		Assert.Equal(2, UserModel.myUser.coopMeetCount);
	}

	[Fact]
	public void ARoomSearchHandsTheFoundRoomsToTheCaller()
	{
		JsonObject found = null;
		// SearchRoom gives its answer only through the callback, so the test captures it in found
		// and reads the game_help2 list itself.
		Run(C<BattleUnionController>().SearchRoom("1234", x => found = (JsonObject)x));

		Assert.Equal("1234", SentAll("battle_server/search_room")[0]["key"]);
		Assert.Equal(22, new CoopGameHelpModel(found.GetList("game_help2")[0]).id);
	}

	[Fact]
	public void BeginningAnEventSendsItsKnownEnemiesAndStartsTheCoopBattle()
	{
		// Troops are enemy ids joined by underscores. 999 is not a known enemy, so only the two
		// 201s are sent, numbered 1 and 2, each with enemy 201's fixedHp as max_hp. bg 3 becomes
		// the background name "bg_3".
		var coop = new CoopMasterEventModel(new JsonObject("{\"id\":1,\"troops\":\"201_999_201\",\"bg\":3}").GetObject());
		Run(C<BattleUnionController>().Execute(coop), () => Shown<BattleAction>());

		var begin = SentAll("battle_server/begin")[0];
		Assert.Equal("1", begin["coop_master_event_id"]);
		int hp = MasterEnemyModel.Find(x => x.id == 201).fixedHp;
		// The data field is URL-escaped and encrypted, so it is unescaped and decrypted before the
		// JSON text is compared.
		Assert.Equal("[{\"id\":1,\"max_hp\":" + hp + "},{\"id\":2,\"max_hp\":" + hp + "}]", WWW.UnEscapeURL(begin["data"]).DecryptString());
		Assert.True(BaseGameBattle.isCoopBattle);
		Assert.Equal("bg_3", BaseGameBattle.battleBg);
		Assert.Equal(2, BaseGameBattle.GetUnitByEnemies().Count);
		Assert.Equal(2, BaseGameBattle.GetUnitByPlayers().Count);
	}

	[Fact]
	public void JoiningARoomOrRetryingOneEntersItsBattle()
	{
		LoadList();
		// Joining help room 21 posts entry with that room id and leaves the user in help mode 2.
		Run(C<BattleUnionController>().Execute(CoopGameHelpModel.Find(x => x.id == 21)), () => Shown<BattleAction>());
		Assert.Equal("21", SentAll("battle_server/entry")[0]["room_id"]);
		Assert.Equal(2, UserModel.myUser.coopHelpMode);

		// The retry is followed until its request has gone out and battleMode has reached 50, so
		// both the post and the battle setup are done before the asserts.
		Run(C<BattleUnionController>().Execute(CoopGameHistoryModel.Find(x => x.id == 12)), () => SentAll("battle_server/retry").Count > 0 && BaseGameBattle.battleMode == 50);
		Assert.Equal("12", SentAll("battle_server/retry")[0]["room_id"]);
		Assert.True(BaseGameBattle.isCoopBattle);
	}

	[Fact]
	public void TheSyncAppliesTheRoomsStateAndCallsBack()
	{
		StartCoop();
		JsonObject synced = null;
		// AsyncBattleServer reports only through its callback, so the run ends once synced is set.
		Run(BaseGameBattle.AsyncBattleServer(x => synced = (JsonObject)x), () => synced != null);

		Assert.Single(SentAll("battle_server/async"));
		Assert.Equal(2, synced.GetList("enemies_status").Count);
		Assert.Equal(0, UserModel.myUser.coopHelpMode);
	}

	[Fact]
	public void DamageToTheEnemiesIsSentMergedPerEnemy()
	{
		StartCoop();
		// Clearing battleSaves first leaves only the three hits below to be sent.
		BaseGameBattle.battleSaves.Clear();
		var enemies = BaseGameBattle.GetUnitByEnemies();
		// Enemy 1's two hits of 100 and 50 are merged into one entry of 150, while enemy 2 keeps
		// its single 30; after sending, the queue is empty.
		enemies[0].ExecuteDamageHp(100);
		enemies[0].ExecuteDamageHp(50);
		enemies[1].ExecuteDamageHp(30);
		Run(BaseGameBattle.AsyncBattleSave());

		Assert.Equal("[{\"type\":1,\"id\":1,\"is_enemy\":1,\"value\":150},{\"type\":1,\"id\":2,\"is_enemy\":1,\"value\":30}]",
			WWW.UnEscapeURL(SentAll("battle_server/execute")[0]["data"]).DecryptString());
		Assert.Empty(BaseGameBattle.battleSaves);
	}

	[Fact]
	public void EndingLeavesTheRoomAndReopensTheList()
	{
		StartCoop();
		// With BattleAction.Instance cleared, End is followed until the list's data_load request
		// goes out after the end request.
		BattleAction.Instance = null;
		Run(C<BattleUnionController>().End(), () => SentAll("battle_server/data_load").Count > 0);

		Assert.Single(SentAll("battle_server/end"));
		Assert.False(UserModel.myUser.isCoop);
	}

	[Fact]
	public void AHelpRequestIsSentForTheRoom()
	{
		// Type 2 and room 31 reach the form as the strings "2" and "31", and a warning window
		// confirms the request.
		Run(C<BattleUnionController>().ExecuteSendHelp(2, 31));

		var help = SentAll("battle_server/send_help")[0];
		Assert.Equal(new[] { "2", "31" }, new[] { help["type"], help["room_id"] });
		Assert.True(Shown<WarningAction>());
	}

	[Fact]
	public void RecoveringCpAndSendingAMessageCallBackWithTheAnswer()
	{
		int answers = 0;
		// Each flow calls back exactly once, so the counter ends at 2; the recovery answer leaves
		// coopNowCp at 5.
		Run(C<BattleUnionController>().RecoveryCp(x => answers++));
		Run(C<BattleUnionController>().AddMessage("よろしく", x => answers++));

		Assert.Equal(2, answers);
		Assert.Equal("よろしく", SentAll("battle_server/add_message")[0]["message"]);
		Assert.Equal(5, UserModel.myUser.coopNowCp);
	}

	[Fact]
	public void AnEarlierResultIsFetchedForItsScreen()
	{
		Run(C<BattleUnionController>().AfterResult(1, 31), () => Shown<CoopResultAction>());

		Assert.Equal("31", SentAll("battle_server/result")[0]["room_id"]);
		Assert.False(UserModel.myUser.isCoop);
	}

	[Fact]
	public void AFirstVisitIsReportedThenGuided()
	{
		Run(C<BattleUnionController>().First());

		Assert.Equal("coop", SentAll("tutorial/first_access")[0]["type"]);
		Assert.False(UserModel.myUser.isFirstForCoop);
		Assert.True(Shown<TutorialFirstAccessAction>());
	}

	[Fact]
	public void TheScreensOpenOnMain()
	{
		// An event model holding only its id is enough to open the confirm window.
		var coop = new CoopMasterEventModel(new JsonObject("{\"id\":1}").GetObject());
		Opens<CoopListAction>(C<BattleUnionController>().List(2));
		Opens<BattleCoopEndConfirmAction>(C<BattleUnionController>().EndConfirm());
		Opens<CoopConfirmAction>(C<BattleUnionController>().CoopConfirm(1, coop));
		Opens<CoopCodeAction>(C<BattleUnionController>().CoopCode(x => { }));
		Opens<CoopHelpWindowAction>(C<BattleUnionController>().SendHelp());
		Opens<CoopResultAction>(C<BattleUnionController>().Result(2, "{}"));
	}

	/// <summary>
	/// Runs the flow with a limit of 300 or until a T is shown, then asserts it, passing T's name
	/// as the failure message.
	/// </summary>
	void Opens<T>(IEnumerator flow) where T : Component
	{
		Run(flow, () => Shown<T>(), 300);
		Assert.True(Shown<T>(), typeof(T).Name);
	}
}

/*
 * Drives the world, dungeon, battle, user and cross-quest controllers through C<T>() against the
 * server. EnterWithHelper picks dungeon 101 with helper 0 and runs WorldController.Execute into
 * its first battle. Most battle tests then clear BattleAction.Instance before calling
 * BattleController. Posted forms are read back with SentAll, and the battle save is read from the
 * encrypted dummy3 field. Prefab fills blank prefabs with the children a screen reads and records
 * what it adds so the test can destroy it afterwards.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

// Quests and dungeons: the world controller's flows, the battle they start and its end.
public class QuestTests : BattleFlowScene
{
	// The helper list, then the confirm's start: dungeon/begin, the lobby opens the first section's
	// quest and battle/execute starts its battle (whose screen has no prefab here).
	void EnterWithHelper()
	{
		// The helper list is loaded first, so selectHelper 0 refers to a helper that has been
		// listed.
		Run(C<WorldController>().Helper());
		GameValue.selectDungeon = 101;
		GameValue.selectHelper = 0;
		// The wait ends once a normal battle is running and its BattleAction is shown, because
		// Execute goes on through the lobby to battle/execute.
		Run(C<WorldController>().Execute(), () => BaseGameBattle.isNormalBattle && Shown<BattleAction>());
	}

	static JsonObject SentSave(System.Collections.Generic.Dictionary<string, string> form)
	{
		// The dummy3 field holds the battle save as an encrypted string; DecryptString turns it
		// back into JSON text.
		return new JsonObject(form["dummy3"].DecryptString());
	}

	[Fact]
	public void EnteringADungeonWithAHelperStartsItsFirstSectionsBattle()
	{
		EnterWithHelper();

		var begin = SentAll("dungeon/begin")[0];
		Assert.Equal(new[] { "101", "501", "1", "1" }, new[] { begin["master_dungeon_id"], begin["user_unit_temp_id"], begin["party_number"], begin["use_ap_stone_flag"] });
		Assert.Equal(101, UserModel.myUser.dungeonNowId);
		var execute = SentAll("battle/execute")[0];
		Assert.Equal("1011", execute["master_quest_id"]);
		Assert.Equal("1", execute["select_number"]);
		Assert.Equal(1011, UserModel.myUser.questNowId);
		// the party of two and the helper; two waves from the quest's troops
		Assert.Equal(new[] { 1, 2, 501 }, BaseGameBattle.GetUnitByPlayersAndHelper().ConvertAll(x => x.masterId).ToArray());
		Assert.Equal(2, BaseGameBattle.phaseMax);
		Assert.Equal("bg_2", BaseGameBattle.battleBg);
		Assert.Empty(GameUnitModel.GetHelpers());
	}

	[Fact]
	public void TheHelperListAsksTheServerOnlyOnce()
	{
		Run(C<WorldController>().Helper());
		Run(C<WorldController>().Helper());

		// Helper runs twice, yet battle/helpers must be posted only once: the second run works
		// from the list already loaded.
		Assert.Single(SentAll("battle/helpers"));
		Assert.Equal("フレンド", GameUnitModel.GetHelpers()[0].playerName);
		Assert.True(Shown<HelperListAction>());
	}

	[Fact]
	public void WithoutTheServerTheStartOffersARetryAndGoesNoFurther()
	{
		// Nothing is expected to answer on port 9 of the loopback address, so the start's first
		// request fails before any dungeon is entered.
		GameApi.url = "http://127.0.0.1:9/";
		GameValue.selectDungeon = 101;
		Run(C<WorldController>().Execute());

		Assert.Equal(GameRetry.RetryStatus.WorldExecute, GameRetry.retryStatus);
		Assert.True(Shown<RetryWindowAction>());
		Assert.False(UserModel.myUser.isDungeon);
	}

	[Fact]
	public void WinningSendsTheBattlePastItsLastPhase()
	{
		EnterWithHelper();
		BattleAction.Instance = null;
		Run(C<BattleController>().Result((int)BaseBattleController.ResultType.Win), () => SentAll("battle/result").Count > 0);

		// The save is parsed twice. Key 1 holds nested JSON whose entry 20 must be 3, one more
		// than the battle's two phases, and key 3 must hold a list of three.
		JsonObject flags = new JsonObject(SentSave(SentAll("battle/result")[0]).GetString("1"));
		Assert.Equal(3, flags.GetInt("20"));
		Assert.Equal(3, new JsonObject(SentSave(SentAll("battle/result")[0]).GetString("3")).GetList().Count);
	}

	/// <summary>
	/// Objects that Prefab attached directly to a loaded prefab: its new top-level children and
	/// components on its root. Deeper nodes go with their top-level parent when that parent is
	/// destroyed.
	/// </summary>
	readonly List<Object> added = new List<Object>();

	// A blank prefab given the children its screen reads, each "path:Component:…" (an empty path is the
	// prefab itself); what it puts on the prefab is kept in added, to be taken off after.
	void Prefab(string path, params string[] children)
	{
		// Changes are made on the object that Resources.Load returns, which is why they are
		// recorded and taken off after use.
		GameObject prefab = Resources.Load<GameObject>(path);
		foreach (string child in children) {
			// For example, "MainPanel/Button:ButtonAction" gives the path MainPanel/Button and one
			// component name. ":UIPanel" gives an empty path, so node stays the prefab itself.
			string[] parts = child.Split(':');
			GameObject node = prefab;
			// RemoveEmptyEntries turns an empty path into no steps at all. Missing nodes are
			// created on the way, so a later entry such as MainPanel/Selection1/Exp reuses the
			// MainPanel that an earlier entry made.
			foreach (string name in parts[0].Split(new[] { '/' }, System.StringSplitOptions.RemoveEmptyEntries)) {
				if (CustomGameObject.FindChild(node, name) == null) {
					new GameObject(name).transform.SetParent(node.transform);
					// Only a child created directly under the prefab is recorded; nodes created
					// deeper are destroyed along with it.
					if (node == prefab) added.Add(CustomGameObject.FindChild(node, name));
				}
				node = CustomGameObject.FindChild(node, name);
			}
			for (int i = 1; i < parts.Length; i++) {
				// The type name is looked up in the Stubs assembly first and then in
				// Assembly-CSharp, so a component from either one can be added.
				Component c = node.AddComponent(System.Type.GetType(parts[i] + ", Stubs") ?? System.Type.GetType(parts[i] + ", Assembly-CSharp"));
				// A component on the prefab's root would survive the destruction of its children,
				// so it is recorded as well.
				if (node == prefab) added.Add(c);
			}
		}
	}

	[Fact]
	public void AWinWhoseDropTableIsEmptyBuildsTheResultWithNoDrops()
	{
		// the result screen and its unit tiles as their prefabs hold them; battle/execute's drop table is "0_0,0"
		Prefab("UI/Battle/Result", ":UIPanel", "Bg:UISprite", "MainPanel:UIPanel", "MainPanel/Button:ButtonAction", "MainPanel/Button2:ButtonAction",
			"MainPanel/Selection1/Exp:UILabel", "MainPanel/Selection1/Detail:UILabel", "MainPanel/Selection1/Value:UILabel", "MainPanel/Selection2/Value:UILabel",
			"MainPanel/Selection3/Value:UILabel", "MainPanel/Selection4", "MainPanel/Selection5/ScrollPanel:UIPanel:UIScrollView", "MainPanel/Selection5/ScrollPanel/Objects",
			"MainPanel/Selection5/Window", "MainPanel/Selection5/ItemNone", "MainPanel/UnitExp/Value:UILabel",
			"MainPanel/UnitExp/UnitDollPos01", "MainPanel/UnitExp/UnitDollPos02", "MainPanel/UnitExp/UnitDollPos03", "MainPanel/UnitExp/UnitDollPos04");
		Prefab("Parts/Unit/UnitDoll", "Front/Plus:UILabel", "Front/LevelLabel:UILabel", "Front/UnitCenterText:UILabel", "Front/Rank:UISprite", "Front/Frame:UISprite", "Front/PowerupCount", "Front/Favorite");
		EnterWithHelper();
		BattleAction.Instance = null;
		// the dungeon's background atlas, held in the cache as a kept atlas is
		new GameObject(BaseGameBattle.masterDungeon.bgAtlasName, typeof(UIAtlas), typeof(InfoGameObject)).transform.SetParent(CacheTextureManager.Instance.transform);
		Run(C<BattleController>().Result((int)BaseBattleController.ResultType.Win));
		// Taken off once Result has built its screen, so the loaded prefabs are back as they were
		// for the tests that follow.
		added.ForEach(Object.DestroyImmediate);

		// the screen goes on to its drop page, whose item list is closed and empty
		GameObject main = CustomGameObject.FindChild(GameCore.instance.Main, "Result/MainPanel");
		// The screen gets up to 300 frames to leave its first page.
		Engine.Run(300, () => !CustomGameObject.FindChild(main, "Selection1").activeSelf);
		Assert.False(CustomGameObject.FindChild(main, "Selection1").activeSelf);
		Assert.False(CustomGameObject.FindChild(main, "Selection5/ScrollPanel").activeSelf);
		Assert.Equal(0, CustomGameObject.FindChild(main, "Selection5/ScrollPanel/Objects").transform.childCount);
	}

	[Fact]
	public void LosingAppliesTheAnswerAndGoesHome()
	{
		EnterWithHelper();
		BattleAction.Instance = null;
		// The wait ends once the flow posts user/check_total_login on its way home, after the lose
		// answer has been applied.
		Run(C<BattleController>().Result((int)BaseBattleController.ResultType.Lose), () => SentAll("user/check_total_login").Count > 0);

		Assert.False(UserModel.myUser.isQuest);
		Assert.Equal(2, UserModel.myUser.dungeonNowSection);
	}

	[Fact]
	public void ReserveReviveRefillsTheDeadAndConfirmsTheRevive()
	{
		EnterWithHelper();
		BattleAction.Instance = null;
		// The party's second unit has its HP set to 0, so there is a dead unit for the revive to
		// refill.
		GameBattleUnit dead = BaseGameBattle.GetUnitByPlayers()[1];
		dead.SetHp(0);
		// The flow runs until battle/revive is posted; reserve_revive must have gone out once
		// before it.
		Run(C<BattleController>().ReserveRevive(), () => SentAll("battle/revive").Count > 0);

		Assert.Single(SentAll("battle/reserve_revive"));
		Assert.Equal(dead.hp, dead.nowHp);
		Assert.Equal(1, UserModel.myUser.dungeonContinueCount);
	}

	[Fact]
	public void DungeonEndKeepsTheDungeonTheAnswerClears()
	{
		EnterWithHelper();
		// The wait ends when the dungeon result screen is shown, not when End's coroutine ends.
		Run(C<DungeonController>().End(), () => Shown<DungeonResultAction>());

		Assert.Equal(101, GameWorld.lastChallengeDungeon.id);
		Assert.Same(GameWorld.lastChallengeDungeon, DungeonResultAction.masterDungeon);
		Assert.False(UserModel.myUser.isDungeon);
		Assert.True(UserDungeonModel.Find(x => x.masterDungeonId == 101).isClear);
	}

	[Fact]
	public void RouteGoesBackToTheDungeonsWorld()
	{
		GameWorld.lastChallengeDungeon = MasterDungeonModel.Find(x => x.id == 101);
		// Reset to 0 so that the assertion shows Route set the world from the last challenged
		// dungeon, which is world 1.
		GameValue.selectWorld = 0;
		Run(C<DungeonController>().Route(), () => Shown<DungeonListAction>());

		Assert.Equal(1, GameValue.selectWorld);
	}

	[Fact]
	public void BattleEndLeavesEveryBattle()
	{
		EnterWithHelper();
		Run(C<UserController>().BattleEnd());

		Assert.Single(SentAll("user/battle_end"));
		Assert.False(UserModel.myUser.isQuest);
		Assert.False(UserModel.myUser.isDungeon);
		Assert.True(Shown<WarningAction>());
	}

	[Fact]
	public void UsingAnItemAppliesTheItemsAndShowsTheMessage()
	{
		Run(C<WorldController>().ItemUsed(1));

		Assert.Equal("1", SentAll("item/use_for_user")[0]["master_item_id"]);
		Assert.Equal(2, UserItemModel.Find(x => x.masterItemId == 1).count);
		Assert.True(Shown<CommonMessageAction>());
	}

	[Fact]
	public void WatchingAStoryAppliesTheAnswer()
	{
		Run(C<WorldController>().PlayStory(101, "story", "start"));

		Assert.Equal("101", SentAll("dungeon/watch_story")[0]["master_dungeon_id"]);
		Assert.NotNull(UserDungeonModel.Find(x => x.masterDungeonId == 101));
	}

	[Fact]
	public void CrossQuestTransferAddsTheStones()
	{
		Run(C<CrossQuestController>().Execute("id 1", "pw"));

		// The game id "id 1" is posted form-encoded, so its space arrives as +.
		Assert.Equal("id+1", SentAll("convert/convert_other")[0]["game_id"]);
		Assert.Equal(55, UserModel.myUser.gameCoin);
		Assert.True(Shown<WarningAction>());
	}

	[Fact]
	public void TheScreensOpenOnMain()
	{
		GameValue.selectWorld = 1;
		Opens<WorldListAction>(C<WorldController>().NormalWorld());
		Opens<WorldEventListAction>(C<WorldController>().EventWorld());
		Opens<DungeonListAction>(C<WorldController>().Dungeon());
		Opens<DungeonConfirmAction>(C<WorldController>().DungeonConfirm());
		Opens<RecoveryApConfirmAction>(C<WorldController>().RecoveryApConfirm(MasterDungeonModel.Find(x => x.id == 101)));
		Opens<DungeonInfoWindowAction>(C<DungeonController>().Info(101));
		Opens<DungeonEndAction>(C<DungeonController>().EndConfirm());
		Opens<ReviveCheckConfirmAction>(C<BattleController>().ConfirmRevive());
		Opens<ReviveConfirmAction>(C<BattleController>().ConfirmReserveRevive());
		Opens<ConvertCqInfoAction>(C<CrossQuestController>().Info());
	}

	void Opens<T>(IEnumerator flow) where T : Component
	{
		// Each flow gets at most 300 frames and stops as soon as its screen is shown.
		Run(flow, () => Shown<T>(), 300);
		// The screen type's name is the assertion message, so a failure names the screen that did
		// not open.
		Assert.True(Shown<T>(), typeof(T).Name);
	}

	[Fact]
	public void AWorldsClearQuestOpensTheWorldThatWaitsOnIt()
	{
		// 7 and 8 are open; 12 (NORMAL2) waits on world 8, whose clear is quest 8011
		GameValue.SetDataForMaster(new JsonObject("{\"master_world\":[{\"id\":7,\"type\":1,\"condition_type\":2},{\"id\":8,\"type\":1,\"condition_type\":2,\"clear_id\":8011},{\"id\":12,\"type\":1,\"condition_type\":3,\"condition_id\":8}]}"));
		GameValue.SetDataForUser(new JsonObject("{\"user_quest\":[{\"id\":1,\"master_quest_id\":8011,\"clear\":1}]}"));

		// World 12 is open because quest 8011, world 8's clear, has been cleared; in this case the
		// open worlds come back in descending id order.
		Assert.Equal(new[] { 12, 8, 7 }, MasterWorldModel.GetOpens().ConvertAll(x => x.id).ToArray());
	}

	[Fact]
	public void TwoBroughtPotionsWithOneUsedLeaveOneToUse()
	{
		GameValue.SetDataForMaster(new JsonObject(@"{""master_item"":[{""id"":1,""name"":""ポーション"",""battle_effect_id"":503}]}"));
		GameValue.SetDataForUser(new JsonObject(@"{""user_item"":[{""id"":7,""master_item_id"":1,""count"":2}]}"));
		EnterWithHelper();
		BattleAction.Instance = null;
		// a living enemy (the blank battle screen stops the start before its waves), so the item command runs
		new GameBattleUnit(new GameUnitModel(new JsonObject(ModelTestScene.Data("battle_rival.json")).GetList()[0]), 1, true, true);
		// The first battle item is the potion brought into the battle. Using it once leaves one of
		// user item 7's two.
		Run(C<BattleController>().ExecuteUseItem(1, BaseGameBattle.GetBattleItems()[0]));

		Assert.Equal(1, BaseGameBattle.GetBattleItem(7).count);
	}
}

/*
 * Runs each unit job's controller coroutine against the test server and checks the posted form and
 * the static user models afterwards. The constructor lets the login chain finish, then loads three
 * units of master unit 1 (11 at level 5, 12 and 13 at level 1), one job, and party 1 holding 11
 * and 12. It also resets the GameValue selections the controllers read. Each test sets those
 * selections first, then runs a controller step with Run, often stopping once a given screen
 * appears in Main, and reads requests back with Sent.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

// The unit jobs (sell, compose, evolution, skill, crystal, equip, party, unit detail) through their
// controllers, against the server stand-in. The screens they hand on to NRE on the blank prefabs.
public class UnitTests : ServerScene
{
	public UnitTests()
	{
		LoadUser();
		// the login chain runs on to the title's warning (no user/check_total_login answer): let it end, clear it
		Engine.Run(3000);
		GameCore.instance.Refresh(false);
		const string unit = "\"user_id\":1,\"master_unit_id\":1,\"now_user_job_id\":1,\"base_user_job_id\":1,";
		GameValue.SetDataForUser(new JsonObject("{\"user_unit\":[{\"id\":11," + unit + "\"lv\":5,\"exp\":40},"
			+ "{\"id\":12," + unit + "\"lv\":1},{\"id\":13," + unit + "\"lv\":1}],"
			+ "\"user_job\":[{\"id\":1,\"user_id\":1,\"master_job_id\":1,\"level\":1}],"
			+ "\"user_party\":[{\"id\":1,\"user_id\":1,\"number\":1,\"member_1\":11,\"member_2\":12}]}"));
		GameValue.SetDataForMaster(new JsonObject("{\"master_job_chara\":[{\"id\":1}],\"master_item\":[{\"id\":2,\"name\":\"剣\",\"category\":4,\"value\":7}]}"));
		// selectList and selectParty are static, and the sell, compose, evolution, skill and party
		// steps read them, so they are reset here to keep one test's choices out of the next.
		GameValue.selectList = new List<int>();
		GameValue.selectParty = 1;
	}

	/// <summary>
	/// Returns a bool rather than the component so it can be passed straight to Run and Engine.Run
	/// as the stop condition.
	/// </summary>
	static bool Shown<T>()
	{
		return GameCore.instance.Main.GetComponentInChildren<T>() != null;
	}

	static List<int> UnitIds()
	{
		return UserUnitModel.GetAllUnits().ConvertAll(x => x.id);
	}

	static UserUnitModel Unit(int id)
	{
		return UserUnitModel.Find(x => x.id == id);
	}

	[Fact]
	public void SellingRemovesTheUnitsAndTakesTheServersMoney()
	{
		GameValue.selectList = new List<int> { 12, 13 };
		// Stops once the sell page is back in Main; by then the units are removed, the money is
		// the answer's 3500 and selectList is empty.
		Run(GameCore.instance.LoadC<UnitSellController>().Execute(), Shown<UnitSellPageAction>);

		Assert.Equal("12", Sent("unit/sell")["user_unit_id_1"]);
		Assert.Equal("13", Sent("unit/sell")["user_unit_id_2"]);
		Assert.Equal(new List<int> { 11 }, UnitIds());
		Assert.Equal(3500, UserModel.myUser.gameMoney);
		Assert.Empty(GameValue.selectList);
	}

	[Fact]
	public void OnlyAFreeUnitCanBeChosenForSaleAndAtMostTen()
	{
		// Unit 11 is in party 1 and is refused; 13 is in no party and is accepted until the
		// selection already holds ten ids or its favorite is 2.
		Assert.False(Unit(11).isSell);
		Assert.True(Unit(13).isSell);
		GameValue.selectList = new List<int> { 1, 2, 3, 4, 5, 6, 7, 8, 9, 10 };
		Assert.False(Unit(13).isSell);
		GameValue.selectList.Clear();
		Unit(13).favorite = 2;
		Assert.False(Unit(13).isSell);
	}

	[Fact]
	public void ComposingAppliesTheServersResultUnitAndKeepsTheOldOneForTheResult()
	{
		GameValue.selectUserUnitId = 11;
		GameValue.selectList = new List<int> { 12, 13 };
		Run(GameCore.instance.LoadC<ComposeController>().Execute(), Shown<ComposeExecuteAction>);

		Assert.Equal("11", Sent("compose_unit/execute")["user_unit_id"]);
		Assert.Equal("13", Sent("compose_unit/execute")["material_id_2"]);
		Assert.Equal(new List<int> { 11 }, UnitIds());
		// The level comes from the answer (8), while tempUnit still reports the old level 5 for
		// the result screen.
		Assert.Equal(8, Unit(11).lv);
		Assert.Equal(5, GameValue.tempUnit.lv);
		Assert.Equal((int)ComposeController.SelectBaseType.Compose, GameValue.selectType);
		Assert.Equal(800, UserModel.myUser.gameMoney);
	}

	[Fact]
	public void TheFirstVisitToCompositionIsToldToTheServerAndOpensItsTutorial()
	{
		Run(GameCore.instance.LoadC<ComposeController>().First(), Shown<TutorialFirstAccessAction>);

		Assert.Equal("compose", Sent("tutorial/first_access")["type"]);
		Assert.False(UserModel.myUser.isFirstForCompose);
	}

	[Fact]
	public void EvolvingSendsTheUnitsRecipeAndAppliesTheEvolvedUnit()
	{
		// Evolution 7 turns master unit 1, which all three units have, into unit 2; its id is what
		// the form sends.
		GameValue.SetDataForMaster(new JsonObject("{\"master_unit_evolution\":[{\"id\":7,\"master_unit_id\":1,\"evolution_unit_id\":2}]}"));
		GameValue.selectUserUnitId = 11;
		GameValue.selectList = new List<int> { 101 };
		Run(GameCore.instance.LoadC<EvolutionController>().Execute(), Shown<EvolutionExecuteAction>);

		Assert.Equal("7", Sent("evolution/execute")["master_unit_evolution_id"]);
		Assert.Equal("101", Sent("evolution/execute")["master_skill_id_0"]);
		Assert.Equal(2, Unit(11).masterUnitId);
	}

	[Fact]
	public void ExtendingASkillUsesUpTheMaterialAndSetsTheSkill()
	{
		GameValue.selectUserUnitId = 11;
		GameValue.selectMaterial = 12;
		GameValue.selectList = new List<int> { 101 };
		// Stops when the request has been sent and material unit 12 is gone from the user's units.
		Run(GameCore.instance.LoadC<SkillController>().ExecuteExtend(), () => Sent("skill/extend") != null && Unit(12) == null);

		Assert.Equal("12", Sent("skill/extend")["material_id"]);
		Assert.Equal("101", Sent("skill/extend")["master_skill_id_0"]);
		Assert.Equal(101, UserUnitSkillModel.Find(x => x.userUnitId == 11).masterSkillId);
		Assert.Equal(500, UserModel.myUser.gameMoney);
	}

	[Fact]
	public void CrystallizingTakesTheUnitAwayAndEquippingACrystalSetsIt()
	{
		Run(GameCore.instance.LoadC<CrystalController>().Execute(Unit(12)), () => Unit(12) == null);
		Assert.Equal("12", Sent("trans/execute")["user_unit_id"]);
		Assert.Equal(1, UserUnitBookModel.Find(x => x.masterUnitId == 1).transCount);

		UserUnitModel unit = Unit(11);
		Run(GameCore.instance.LoadC<CrystalController>().Equip(unit, 1), () => unit.crystal == 1);
		Assert.Equal("1", Sent("unit/crystal")["crystal"]);
	}

	[Fact]
	public void EquippingSendsFiveSlotsAndReloadsTheUnitsEquipment()
	{
		UserUnitModel unit = Unit(11);
		int changes = 0;
		// Held in a variable so that the same delegate can be removed; the event is static and
		// would go on counting in later tests.
		UnityEngine.Events.UnityAction count = () => changes++;
		UserUnitModel.callbackEquipChange.AddListener(count);
		Run(GameCore.instance.LoadC<EquipController>().Execute(unit, 31));
		UserUnitModel.callbackEquipChange.RemoveListener(count);

		Assert.Equal(new[] { "31", "-1", "-1", "-1", "-1" }, new List<int> { 1, 2, 3, 4, 5 }.ConvertAll(i => Sent("equip/execute")["equip_" + i]).ToArray());
		// equip_1 resolves to master item 2, whose value 7 shows up as the unit's equipAtk.
		Assert.Equal(2, unit.equip_1.id);
		Assert.Equal(7, unit.equipAtk);
		Assert.Equal(1, changes);
	}

	[Fact]
	public void APartyChangeIsSentWithTheChosenUnitAndTheServersPartyApplied()
	{
		// The party number comes from selectParty, which the constructor set to 1; the member slot
		// is 3.
		Run(GameCore.instance.LoadC<PartyController>().UpdateParty(Unit(13), 3));

		Assert.Equal("1", Sent("unit/update_party")["number"]);
		Assert.Equal("3", Sent("unit/update_party")["member"]);
		Assert.Equal("13", Sent("unit/update_party")["user_unit_id"]);
		Assert.Equal(11, UserPartyModel.GetNowSelect().GetMemeber(2).id);
	}

	[Fact]
	public void ChoosingAUnitOfTheSamePartyOnThePartyPageSwapsTheTwoSlots()
	{
		Run(GameCore.instance.LoadC<PartyController>().Edit(), Shown<PartyEditPageListAction>);
		// slot 2 (unit 12) is open, and unit 11 from slot 1 is chosen
		GameValue.selectValue = 2;
		// Clearing it leaves only the requests made by the one selection below.
		server.Requests.Clear();
		GameCore.instance.Main.GetComponentInChildren<PartyEditPageListAction>().ActionUnitSelect(Unit(11));
		Engine.Run(3000, () => server.Requests.Count == 3 && Engine.IsIdle);

		// The swap takes three calls: empty slot 2 (user unit 0), put 12 in slot 1, then put 11 in
		// slot 2.
		Assert.Equal(new[] { "2:0", "1:12", "2:11" }, server.Requests.ConvertAll(x => x["member"] + ":" + x["user_unit_id"]).ToArray());
	}

	[Fact]
	public void ProtectingTheEquipmentAndRenamingApplyOnceTheServerAccepts()
	{
		UserUnitModel unit = Unit(11);
		Run(GameCore.instance.LoadC<UnitController>().FavoriteEquip(unit));
		Assert.Equal(2, unit.favoriteEquip);
		Assert.Equal("11", Sent("unit/favorite_equip")["user_unit_id"]);

		// Waits on the name, since it changes only once the answer arrives.
		Run(GameCore.instance.LoadC<UnitController>().Rename(unit, "勇者 A"), () => unit.name == "勇者 A");
		Assert.Equal(WWW.EscapeURL("勇者 A"), Sent("unit/rename")["name"]);
	}

	[Fact]
	public void AFailedPartyUpdateShowsTheErrorAndKeepsTheParty()
	{
		// Nothing answers on port 1 of the local host, so the request fails; the party keeps unit
		// 11 in slot 1 and a warning opens.
		GameApi.url = "http://127.0.0.1:1/";
		Run(GameCore.instance.LoadC<PartyController>().UpdateParty(Unit(13), 1), Shown<WarningAction>);

		Assert.Equal(11, UserPartyModel.GetNowSelect().GetMemeber(1).id);
	}

	[Fact]
	public void AFailedEquipOpensTheRetryWindowWhichSendsItAgain()
	{
		// Kept so the address can be restored once the retry window is open, letting the retry
		// reach the server.
		string url = GameApi.url;
		GameApi.url = "http://127.0.0.1:1/";
		UserUnitModel unit = Unit(11);
		Run(GameCore.instance.LoadC<EquipController>().Execute(unit, 31), Shown<RetryWindowAction>);
		Assert.Null(Sent("equip/execute"));
		Assert.Null(unit.equip_1);

		GameApi.url = url;
		// ActionOK sends the equip request again, and this time it succeeds.
		GameCore.instance.Main.GetComponentInChildren<RetryWindowAction>().ActionOK();
		Engine.Run(3000, () => unit.equip_1 != null);
		Assert.Equal("31", Sent("equip/execute")["equip_1"]);
	}

	[Fact]
	public void ExactlyTheGoldEvolvesWithTheEvolvedUnitsFixedSkill()
	{
		// EVOLUTION_UNIT_CONSUME_1 sets the cost to 1000, all of the user's gold; the old and the
		// new job each give one level-1 skill.
		GameValue.SetDataForMaster(new JsonObject("{\"master_define_list\":[{\"key\":\"EVOLUTION_UNIT_CONSUME_1\",\"value\":\"1000\"}],"
			+ "\"master_job\":[{\"id\":1,\"rare\":1,\"max_level\":20},{\"id\":4,\"max_level\":20}],\"master_unit\":[{\"id\":101,\"master_job_id\":1},{\"id\":104,\"master_job_id\":4}],"
			+ "\"master_skill\":[{\"id\":201},{\"id\":203}],\"master_job_skill\":[{\"master_job_id\":1,\"lv\":1,\"master_skill_id\":201,\"is_not_inherit\":1},{\"master_job_id\":4,\"lv\":1,\"master_skill_id\":203,\"is_not_inherit\":1}],"
			+ "\"master_unit_evolution\":[{\"id\":7,\"master_unit_id\":101,\"evolution_unit_id\":104}]}"));
		// the user has 1000 gold
		GameValue.SetDataForUser(new JsonObject("{\"user_unit\":[{\"id\":11,\"user_id\":1,\"master_unit_id\":101,\"now_user_job_id\":1,\"base_user_job_id\":1,\"lv\":20}]}"));
		GameValue.selectUserUnitId = 11;
		Run(GameCore.instance.LoadC<EvolutionController>().Info(), Shown<EvolutionInfoAction>);

		// ActionEvol fills selectList with the skills to send: only the evolved job's skill 203,
		// not the old job's 201.
		GameCore.instance.Main.GetComponentInChildren<EvolutionInfoAction>().ActionEvol();
		Assert.Equal(new List<int> { 203 }, GameValue.selectList);
	}

	[Fact]
	public void TheUnitDetailsRenameButtonOpensTheRenameWindow()
	{
		// the detail screen's prefab with its rename button, asleep as an asset is
		GameObject prefab = Resources.Load<GameObject>("UI/Unit/UnitDetail_New");
		// Hangs the path Main/TopAnchor/TopPanel/RenameButton under the loaded prefab so that the
		// screen Detail builds from it has the button.
		GameObject button = prefab;
		foreach (string name in new[] { "Main", "TopAnchor", "TopPanel", "RenameButton" }) {
			var child = new GameObject(name);
			child.transform.SetParent(button.transform);
			button = child;
		}
		CustomGameObject.FindChild(prefab, "Main").SetActive(false);
		button.AddComponent<ButtonAction>();
		Run(GameCore.instance.LoadC<UnitController>().Detail(Unit(12)), Shown<UserUnitDetailAction>);
		// The added children are taken off the loaded prefab once the screen is made, so later
		// loads of the same prefab start without them.
		Object.DestroyImmediate(CustomGameObject.FindChild(prefab, "Main"));

		GameObject main = CustomGameObject.FindChild(UserUnitDetailAction.instance.gameObject, "Main");
		// Activating Main and stepping once lets the button run its start and bind its click
		// before the click is sent.
		main.SetActive(true);
		Engine.Step();
		UICamera.Notify(CustomGameObject.FindChild(main, "TopAnchor/TopPanel/RenameButton"), "OnClick", null);
		Engine.Run(300, Shown<UnitRenameAction>);
		Assert.True(Shown<UnitRenameAction>());
	}

	// Opens an auto-equip window on its prefab given the panels and title its Init sets, for a job of slots 4 to 8.
	static T OpenAutoEquip<T>(string prefabPath, System.Collections.IEnumerator flow) where T : Component
	{
		// The loaded prefab gets a root panel and MainPanel/Window/Title before the flow opens it;
		// both are destroyed afterwards so the prefab is left as it was.
		GameObject prefab = Resources.Load<GameObject>(prefabPath);
		UIPanel root = prefab.AddComponent<UIPanel>();
		GameObject panel = new GameObject("MainPanel");
		panel.transform.SetParent(prefab.transform);
		panel.AddComponent<UIPanel>();
		GameObject window = new GameObject("Window");
		window.transform.SetParent(panel.transform);
		GameObject title = new GameObject("Title");
		title.transform.SetParent(window.transform);
		title.AddComponent<UILabel>();
		// Job 1 wears item types 4 to 8, given as one underscore-joined list.
		GameValue.SetDataForMaster(new JsonObject("{\"master_job_equip\":[{\"id\":1,\"master_job_id\":1,\"item_type\":\"4_5_6_7_8\"}]}"));
		Run(flow);
		Object.DestroyImmediate(panel);
		Object.DestroyImmediate(root);
		return GameCore.instance.Main.GetComponentInChildren<T>();
	}

	[Fact]
	public void PartyAutoEquipLeavesTheSlotsWithoutACandidateAsTheyAre()
	{
		OpenAutoEquip<EquipPartyAutoWindowAction>("UI/Window/AutoPartyEquip", GameCore.instance.LoadC<EquipController>().Auto()).ActionOK();
		Engine.Run(3000, () => Sent("equip/execute") != null);

		// the user has no item to equip: every slot is sent unchanged (-1), none taken off (0)
		Assert.Equal(new[] { "11", "-1", "-1", "-1", "-1", "-1" }, new List<string> { "user_unit_id", "equip_1", "equip_2", "equip_3", "equip_4", "equip_5" }.ConvertAll(k => Sent("equip/execute")[k]).ToArray());
	}

	[Fact]
	public void TheEquipScreensAutoEquipPutsTheBestItemOnThatUnit()
	{
		// the user has a sword (item 2, of a type the job wears)
		JsonObject sword = new JsonObject("{\"master_item\":[{\"id\":2,\"category\":4,\"type\":4,\"value\":7}],\"user_item\":[{\"id\":31,\"master_item_id\":2,\"count\":1}]}");
		GameValue.SetDataForMaster(sword);
		GameValue.SetDataForUser(sword);
		UserUnitModel unit = Unit(11);
		OpenAutoEquip<EquipAutoWindowAction>("UI/Window/AutoEquip", GameCore.instance.LoadC<EquipController>().Auto(unit)).Action1();
		// Waits until the answer has filled slot 1.
		Engine.Run(3000, () => unit.equip_1 != null);

		Assert.Equal(new[] { "11", "31" }, new[] { Sent("equip/execute")["user_unit_id"], Sent("equip/execute")["equip_1"] });
		Assert.Equal(2, unit.equip_1.id);
	}
}

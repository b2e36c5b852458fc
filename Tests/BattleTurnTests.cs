/*
 * Sets up a battle from JSON test data: a hero and a healer from user units, and three slimes from
 * a rival's arena units. The tests then check how skills, attacks, guarding and targeting act on
 * them. Skill is the shared step: it resets a unit's command, sets a skill command at a target and
 * runs it through BattleCommandProcess, after which the tests compare hp with nowHp. Several tests
 * read static battle state (score, maxDamage, battleEvents, acted-unit counts), which the
 * constructor refreshes through BattleDataRefresh.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using Xunit;

public class BattleTurnTests
{
	GameBattleUnit hero, healer;
	/// <summary>
	/// Enemies in the rival file's order, numbered as members from 1.
	/// </summary>
	List<GameBattleUnit> slimes = new List<GameBattleUnit>();

	// Player units from user JSON (勇者 knows 火炎斬り twice and 旋風斬り, the healer ヒール),
	// enemies from a rival's arena units, all on master JSON.
	public BattleTurnTests()
	{
		ModelTestScene.Build();
		GameValue.SetDataForMaster(new JsonObject(ModelTestScene.Data("battle_master.json")));
		GameValue.SetDataForUser(new JsonObject(ModelTestScene.Data("battle_user.json")));
		BaseGameBattle.BattleDataRefresh();
		hero = new GameBattleUnit(UserUnitModel.Find(x => x.id == 1), 1);
		healer = new GameBattleUnit(UserUnitModel.Find(x => x.id == 2), 2);
		int member = 1;
		foreach (object raw in new JsonObject(ModelTestScene.Data("battle_rival.json")).GetList()) {
			slimes.Add(new GameBattleUnit(new GameUnitModel(raw), member++, true, true));
		}
	}

	/// <summary>
	/// The target is a unit id, or -1 where the skill picks its own targets.
	/// </summary>
	static void Skill(GameBattleUnit unit, int target, int skillId)
	{
		unit.ResetCommand();
		unit.SetCommand((int)GameBattleUnit.ActionCommandType.Skill, target, skillId);
		new BattleCommandProcess(unit).ExecuteCommandAction();
	}

	[Fact]
	public void AnEnemyOfABossImageTypeIsDrawnAsABoss()
	{
		// The replace turns the master row with 21 before its type from type 0 to type 2 with show
		// 0, so the first rival unit loads as a boss.
		GameValue.SetDataForMaster(new JsonObject(ModelTestScene.Data("battle_master.json").Replace("21,\"type\":0", "21,\"type\":2,\"show\":0")));
		var boss = new GameBattleUnit(new GameUnitModel(new JsonObject(ModelTestScene.Data("battle_rival.json")).GetList()[0]), 1, true, true);

		Assert.Equal("boss_1_21", boss.fullKeyName);
		Assert.True(boss.isBoss);
	}

	[Fact]
	public void SkillTurnDealsFormulaDamageWithPlusAndElement()
	{
		GameBattleUnit slime = slimes[1];
		GameSkillModel fire = hero.battleGameSkills.Find(x => x.masterSkill.id == 301);
		// Skill 301 is learned twice, giving count 2 and plus 1.
		Assert.Equal(2, fire.count);
		Assert.Equal(1, fire.plus);

		// Type 1: ((atk/3 - def/6) * value/50 + value/2) * random 0.90..1.09, then +10% for the
		// second copy (floored) and +50% for fire on wood (rounded up). Over 20 turns some hit
		// must also pass what the damage could reach without the second copy.
		float raw = (hero.battleAtk / 3f - slime.battleDef / 6f) * 2f + 50f;
		// Example with raw 100: low = ceil(floor(90 * 1.1) * 1.5) = ceil(148.5) = 149, high =
		// ceil(floor(109 * 1.1) * 1.5) = ceil(178.5) = 179, and without the plus ceil(109 * 1.5) =
		// 164.
		int low = (int)Math.Ceiling(Math.Floor(Math.Floor(raw * 0.9f) * 1.1f) * 1.5f);
		int high = (int)Math.Ceiling(Math.Floor(Math.Ceiling(raw * 1.09f) * 1.1f) * 1.5f);
		int highWithoutPlus = (int)Math.Ceiling(Math.Ceiling(raw * 1.09f) * 1.5f);
		int max = 0;
		for (int i = 0; i < 20; i++) {
			// The slime is reset to full HP so each turn's loss is measured alone.
			slime.SetHp(slime.hp);
			Skill(hero, slime.id, 301);
			int lost = slime.hp - slime.nowHp;
			Assert.InRange(lost, low, high);
			max = Math.Max(max, lost);
		}
		Assert.True(max > highWithoutPlus);
		// The single-target skill must leave the other two slimes untouched.
		Assert.Equal(slimes[0].hp, slimes[0].nowHp);
		Assert.Equal(slimes[2].hp, slimes[2].nowHp);
	}

	[Fact]
	public void AllEnemySkillHitsEveryLivingEnemyOnly()
	{
		// The third slime is down at 0 HP, so the all-enemy skill 302 must skip it and leave the
		// hero's side alone.
		slimes[2].SetHp(0);
		Skill(hero, -1, 302);

		Assert.True(slimes[0].nowHp < slimes[0].hp);
		Assert.True(slimes[1].nowHp < slimes[1].hp);
		Assert.Equal(0, slimes[2].nowHp);
		Assert.Equal(hero.hp, hero.nowHp);
	}

	[Fact]
	public void EnemySkillFromArenaJsonTargetsThePlayerSide()
	{
		// An enemy's skill command with target -1 draws from the player side.
		GameCommandModel command = new GameCommandModel(slimes[1], (int)GameBattleUnit.ActionCommandType.Skill, -1, 301);
		List<GameBattleUnit> targets = command.DrawTargets(slimes[1]);

		Assert.Single(targets);
		Assert.True(targets[0].isPlayer);
		Assert.Equal("ライバル", new GameUnitModel(new JsonObject(ModelTestScene.Data("battle_rival.json")).GetList()[0]).playerName);
	}

	[Fact]
	public void HealWithoutTargetPicksTheMostHurtAllyAndAttackTheChosenEnemy()
	{
		// The hero at half HP is the most hurt ally, so the untargeted heal picks only him.
		hero.SetHp(hero.hp / 2);
		GameCommandModel heal = new GameCommandModel(healer, (int)GameBattleUnit.ActionCommandType.Skill, -1, 303);
		Assert.Equal(new[] { hero }, heal.DrawTargets(healer).ToArray());

		GameCommandModel attack = new GameCommandModel(hero, (int)GameBattleUnit.ActionCommandType.Attack, slimes[2].id, -1);
		Assert.Equal(new[] { slimes[2] }, attack.DrawTargets(hero).ToArray());
		// A plain attack has no skill and takes the attacker's element.
		Assert.Null(attack.gameSkill);
		Assert.Equal(hero.element, attack.element);
	}

	[Fact]
	public void AChallengeScoresAWeakHitWithTheWeakBonus()
	{
		// Option 13's 0.5 shows as half the damage again in the score. The options are cleared
		// right after so later tests score plainly.
		GameChallenge.SetOption(JsonObject.JsonDecode("{\"12\":1,\"13\":0.5}"));
		Skill(hero, slimes[1].id, 301);
		GameChallenge.SetOption(JsonObject.JsonDecode("{}"));

		int damage = slimes[1].hp - slimes[1].nowHp;
		// A hit of 151 scores 151 + 75 = 226, with the bonus truncated.
		Assert.Equal(damage + (int)(damage * 0.5f), BaseGameBattle.score);
	}

	[Fact]
	public void TheBattleKeepsItsLargestHitOnAnEnemy()
	{
		// a rival's slime on the player's side hits far weaker than the hero
		var weakling = new GameBattleUnit(new GameUnitModel(new JsonObject(ModelTestScene.Data("battle_rival.json")).GetList()[1]), 3);
		Skill(hero, slimes[1].id, 301);
		Skill(weakling, slimes[0].id, 301);

		Assert.True(slimes[0].hp - slimes[0].nowHp < slimes[1].hp - slimes[1].nowHp);
		// maxDamage keeps the larger of the two hits, the hero's.
		Assert.Equal(slimes[1].hp - slimes[1].nowHp, BaseGameBattle.maxDamage);
	}

	[Fact]
	public void ADamageCommandsTurnEndsOnceItsEventsHavePlayed()
	{
		GameValue.SetDataForMaster(new JsonObject(@"{""master_animation"":[{""id"":0}]}"));
		// Active event processes are cleared first so the end check sees only this one.
		BattleEventProcess.ClearActiveEventProcess();
		Skill(hero, slimes[1].id, 301);
		BattleEventProcess process = new BattleEventProcess();
		process.ExecuteBattleEventAction(BaseGameBattle.battleEvents);
		// Steps until this process and all others have finished, up to 400 times.
		UnityEngine.Engine.Run(400, () => !process.IsExecute && BattleEventProcess.isEndAllProcess);

		Assert.False(process.IsExecute);
		Assert.True(BattleEventProcess.isEndAllProcess);
	}

	[Fact]
	public void AGuardingUnitTakesHalfTheDamage()
	{
		Skill(slimes[1], hero.id, 301);
		int open = hero.hp - hero.nowHp;
		hero.SetHp(hero.hp);
		hero.ResetCommand();
		hero.SetCommand(GameValue.BATTLE_COMMAND_GUARD, -1, -1);
		// Guard runs as its own action before the next hit, so the hero is guarding when struck.
		BaseGameBattle.ExecuteBattleUnitAction(hero);
		Skill(slimes[1], hero.id, 301);

		// each hit is random 0.90..1.09, so twice the halved hit stays within 3/4..4/3 of the open one
		Assert.InRange((hero.hp - hero.nowHp) * 2, open * 3 / 4, open * 4 / 3);
	}

	[Fact]
	public void AnArenaEnemyWithoutSkillsAttacksAndItsSkillCanHitTheLastOfTwo()
	{
		var players = new List<GameBattleUnit> { hero, healer };
		// The first slime has no skills, so its first command is a plain attack; here
		// commands[0][1] is the action type and [2] the target.
		slimes[0].TacticsArena(players, hero.id, 1);
		Assert.Equal((int)GameUnitModel.ActionType.ATTACK, slimes[0].commands[0][1]);

		var targets = new HashSet<int>();
		// Over 100 draws the second slime's skill must land on the healer at least once, not only
		// on the hero whose id is passed in.
		for (int i = 0; i < 100; i++) {
			slimes[1].ResetCommand();
			slimes[1].TacticsArena(players, hero.id, 1);
			targets.Add(slimes[1].commands[0][2]);
		}
		Assert.Contains(healer.id, targets);
	}

	[Fact]
	public void AKillingBlowPlaysTheFallInTheBattleText()
	{
		// the text list shows with the battle's wait option on; the blank battle screen has neither
		// it nor unit views, so they are given here, and the fall event is the one a killing blow queues
		SingletonMonoBehaviour<GameManager>.Instance.isNonAttacEffectkWait = false;
		BattleAction.Instance = new UnityEngine.GameObject().AddComponent<BattleAction>();
		UITextList text = BattleAction.Instance.gameObject.AddComponent<UITextList>();
		text.textLabel = BattleAction.Instance.gameObject.AddComponent<UILabel>();
		// The center text field is private, so it is set on the new BattleAction by reflection.
		typeof(BaseBattleAction).GetField("_windowCenterText", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(BattleAction.Instance, text);
		BattleAction.Instance.gameObject.AddComponent<BattleUnitAction>().SettingUnit(hero);
		hero.SetHp(0);
		BattleEventProcess process = new BattleEventProcess();
		// The fall event names the hero as the fallen unit and the slime as the one that struck.
		process.ExecuteBattleEventAction(new List<GameBattleEvent> { GameBattleEvent.EventActionForDead(hero, slimes[1]) });
		UnityEngine.Engine.Run(400, () => !process.IsExecute);

		Assert.Contains("勇者は倒れた", text.textLabel.text);
	}

	[Fact]
	public void LoadingASavedBattleTwiceKeepsTheCountOfUnitsThatActed()
	{
		// Loading twice must not count the saved acted unit twice: the count stays 1.
		BaseGameBattle.AddBattleActionEndUnit(hero);
		BaseGameBattle.Save();
		BaseGameBattle.Load();
		BaseGameBattle.Load();

		Assert.Equal(1, BaseGameBattle.ActionEndCount);
	}
}

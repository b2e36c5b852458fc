/*
 * Builds a bare model scene from inline JSON: a priest knowing three healing skills, an ally at
 * 100 HP and one enemy. Each test casts one skill on the ally through BattleCommandProcess and
 * checks the ally's HP. The skills map to effects of type 8, 9 and 6, so the tests pin how each
 * effect type turns value and value2 into healing, or into harm for an undead ally.
 */
using Xunit;

// BattleCommandProcess picks what a skill does from its effect's type (GameDefine.EFFECT_TYPE_*).
public class BattleCommandEffectTests
{
	const string Master = @"{
""master_define_list"":[{""key"":""USER_UNIT_LEVEL_MAX_RARE_2"",""value"":""50""},{""key"":""CHARGE_SP"",""value"":""100""}],
""master_job_chara"":[{""id"":1}],
""master_job"":[{""id"":11,""name"":""僧侶"",""rare"":2,""element"":2,""max_level"":10}],
""master_job_image"":[{""id"":11,""master_job_id"":11,""i_d"":11}],
""master_unit"":[{""id"":1,""name"":""僧侶"",""master_job_id"":11,""hp"":1000,""mp"":100,""atk"":100,""def"":100,""spd"":100,""mat"":300,""mdf"":100}],
""master_effect"":[
 {""id"":601,""type"":8,""target"":2,""mode"":2,""hit"":100,""count"":1,""detail"":""{0}を唱えた！""},
 {""id"":602,""type"":9,""target"":2,""mode"":2,""hit"":100,""count"":1,""detail"":""{0}を唱えた！""},
 {""id"":603,""type"":6,""target"":2,""mode"":2,""hit"":100,""count"":1,""detail"":""{0}を唱えた！""}],
""master_effect_status"":[],
""master_skill"":[
 {""id"":401,""name"":""ハイヒール"",""battle_effect_id"":601,""value"":10,""value2"":20},
 {""id"":402,""name"":""ハーフヒール"",""battle_effect_id"":602,""value"":10,""value2"":30},
 {""id"":403,""name"":""ヒール"",""battle_effect_id"":603,""value"":100}],
""master_job_skill"":[],""master_item"":[]}";

	const string User = @"{
""user_job"":[{""id"":1,""master_job_id"":11,""level"":5}],
""user_unit"":[{""id"":1,""master_unit_id"":1,""lv"":50,""now_user_job_id"":1,""base_user_job_id"":1,""status"":1},
 {""id"":2,""master_unit_id"":1,""lv"":50,""now_user_job_id"":1,""base_user_job_id"":1,""status"":1}],
""user_unit_skill"":[{""id"":1,""user_unit_id"":1,""master_skill_id"":401},{""id"":2,""user_unit_id"":1,""master_skill_id"":402},
 {""id"":3,""user_unit_id"":1,""master_skill_id"":403}]}";

	GameBattleUnit priest, ally;

	public BattleCommandEffectTests()
	{
		ModelTestScene.Build();
		GameValue.SetDataForMaster(new JsonObject(Master));
		GameValue.SetDataForUser(new JsonObject(User));
		BaseGameBattle.BattleDataRefresh();
		priest = new GameBattleUnit(UserUnitModel.Find(x => x.id == 1), 1);
		ally = new GameBattleUnit(UserUnitModel.Find(x => x.id == 2), 2);
		// The enemy built from inline unit JSON is not kept; the tests only target the ally.
		new GameBattleUnit(new GameUnitModel(new JsonObject(@"{""id"":91,""master_unit_id"":1,""lv"":50,""base_job_id"":11,""now_job_id"":11}").GetObject()), 1, true, true);
		// The ally starts at 100 HP so any heal or damage shows against that base.
		ally.SetHp(100);
	}

	void Cast(int skillId)
	{
		// Clears any earlier command so each cast runs only this skill.
		priest.ResetCommand();
		priest.SetCommand(GameValue.BATTLE_COMMAND_SKILL, ally.id, skillId);
		new BattleCommandProcess(priest).ExecuteCommandAction();
	}

	[Fact]
	public void HpRateEffectHealsTheFlatValuePlusAPercentOfMaxHp()
	{
		Cast(401);
		// Skill 401 (value 10, value2 20) adds 10 plus 20% of max HP, floored by integer division:
		// at a max of 1500 the ally ends at 100 + 10 + 300 = 410.
		Assert.Equal(100 + 10 + ally.hp * 20 / 100, ally.nowHp);
	}

	[Fact]
	public void HpRatioEffectHealsOnlyThePercentOfMaxHp()
	{
		Cast(402);
		// Skill 402 adds only value2, 30% of max HP; its value 10 is not added.
		Assert.Equal(100 + ally.hp * 30 / 100, ally.nowHp);
	}

	[Fact]
	public void HealEffectHurtsAnUndeadAlly()
	{
		// The undead status on the ally turns skill 403's heal into damage.
		ally.AddEffect(1, GameValue.effectUndead, 3, 0, GameDefine.EFFECT_TYPE_STATUS, 0, 1);
		Cast(403);
		Assert.True(ally.nowHp < 100);
	}

	[Fact]
	public void HealEffectHealsALivingAlly()
	{
		Cast(403);
		Assert.True(ally.nowHp > 100);
	}
}

/*
 * Builds rewards from three kinds of data and checks their display names and totals: the login
 * bonus list from GameLogin.SettingInfo, a coop event's reward fields that hold JSON inside
 * strings, and a dungeon option's compact reward strings. SetMaster supplies item 101 and unit
 * 1001, whose names the display text uses.
 */
using System.Collections.Generic;
using Xunit;

public class RewardTests
{
	static void SetMaster()
	{
		GameValue.SetDataForMaster(new JsonObject("{\"master_item\":[{\"id\":101,\"name\":\"ポーション\",\"category\":1,\"rare\":1}],"
			+ "\"master_unit\":[{\"id\":1001,\"name\":\"勇者\"}]}"));
	}

	[Fact]
	public void LoginBonusFromServerAnswerIsListedAndTotalled()
	{
		SetMaster();
		GameLogin.SettingInfo(new JsonObject("{\"status\":true,\"between_info_login_bonus\":["
			+ "{\"present_type\":2,\"present_id\":0,\"present_value\":500},"
			+ "{\"present_type\":1,\"present_id\":101,\"present_value\":2},"
			+ "{\"present_type\":2,\"present_id\":0,\"present_value\":1000},"
			+ "{\"present_type\":1,\"present_id\":101,\"present_value\":3},"
			+ "{\"present_type\":5,\"present_id\":1001,\"present_value\":1}]}"));

		List<GameRewardModel> rewards = GameLogin.bonusRewards;
		Assert.Equal(5, rewards.Count);
		Assert.Equal("ポーション×2", rewards[1].displayName);
		Assert.True(rewards[4].IsUnitReward);
		// Like entries are merged in the order they first appear: 500G and 1000G make 1500G, two
		// and three potions make ×5, and the unit keeps its own line.
		Assert.Equal("1500G\nポーション×5\n勇者", GameRewardModel.TraceRewardList2RewardText(rewards));
	}

	[Fact]
	public void CoopRewardDataIsReadFromTheEventMaster()
	{
		SetMaster();
		// host_reward_data is a JSON array held inside an escaped string; its two entries become
		// hostRewardList.
		GameValue.SetDataForUser(new JsonObject("{\"coop_master_event\":[{\"id\":7,\"reward_detail\":\"\","
			+ "\"host_reward_data\":\"[{\\\"type\\\":1,\\\"id\\\":101,\\\"value\\\":4},{\\\"type\\\":3,\\\"id\\\":0,\\\"value\\\":10}]\","
			+ "\"damage_reward_data\":\"\"}]}"));

		CoopMasterEventModel coop = CoopMasterEventModel.Find(x => x.id == 7);
		Assert.Equal(2, coop.hostRewardList.Count);
		Assert.Empty(coop.damageRewardList);
		Assert.Contains("ポーション×4\n有償魔王石10個", coop.rewardDetailText);
	}

	[Fact]
	public void DungeonOptionRewardStringsGiveTypeIdAndCount()
	{
		SetMaster();
		// Each string reads type=id:count. "2=0:300" gives 300G and "5=1001" gives unit 1001 with
		// no count. "1=101:2_101" splits on _ into two item-101 entries with counts 2 and 1, the
		// second having none given, and these merge to ×3.
		GameValue.SetDataForMaster(new JsonObject("{\"master_dungeon_option\":[{\"id\":1,\"master_dungeon_id\":1,"
			+ "\"first_clear_reward\":\"2=0:300\",\"s_clear_reward\":\"5=1001\",\"treasure_reward\":\"1=101:2_101\"}]}"));

		MasterDungeonOptionModel option = MasterDungeonOptionModel.Find(x => x.id == 1);
		Assert.Equal("300G", option.firstClearGameReward.displayName);
		Assert.Equal("勇者", option.sClearGameReward.displayName);
		List<GameRewardModel> treasures = option.treasureGameRewards;
		Assert.Equal(new[] { 2, 1 }, treasures.ConvertAll(x => x.value).ToArray());
		Assert.Equal("ポーション×3", GameRewardModel.TraceRewardList2RewardText(treasures));
	}
}

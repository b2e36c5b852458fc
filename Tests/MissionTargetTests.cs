/*
 * Builds one normal-category master mission with value1 5, value2 7 and value3 20, plus one user
 * mission holding the given progress. It then reads achivementText, and for one type
 * achivementRate, for each mission type.
 */
using Xunit;

// A mission's target count comes from value1, value2 or value3 by its type (MissionType).
public class MissionTargetTests
{
	static MasterMissionModel Mission(int id, int type, int value)
	{
		MasterMissionModel.Set(new JsonObject("[{\"id\":" + id + ",\"category\":" + (int)MissionCategoryId.NORMAL + ",\"type\":" + type
			+ ",\"value1\":\"5\",\"value2\":\"7\",\"value3\":\"20\"}]").GetObject());
		UserMissionModel.Set(new JsonObject("[{\"id\":1,\"master_mission_id\":" + id + ",\"value\":" + value + "}]").GetObject());
		return MasterMissionModel.Find(x => x.id == id);
	}

	[Fact]
	public void BattleWinCountsToValue1()
	{
		Assert.Equal("3/5", Mission(1, (int)MissionType.BATTLEWIN, 3).achivementText);
	}

	[Fact]
	public void LevelUpCountsToValue3()
	{
		Assert.Equal("3/20", Mission(2, (int)MissionType.LVUP, 3).achivementText);
	}

	[Fact]
	public void PartyLimitHasATargetOfOne()
	{
		// Progress 4 still shows as 1/1, since a party limit mission's target is one.
		Assert.Equal("1/1", Mission(3, (int)MissionType.PT_ALL_LIMIT, 4).achivementText);
	}

	[Fact]
	public void OtherTypesCountToValue2AndStopAtIt()
	{
		// Type 99 matches none of the named types, so the target is value2 7. Progress 9 is shown
		// as 7/7, while the rate stays 9/7 rather than being capped.
		MasterMissionModel mission = Mission(4, 99, 9);
		Assert.Equal("7/7", mission.achivementText);
		Assert.Equal(9f / 7f, mission.achivementRate);
	}
}

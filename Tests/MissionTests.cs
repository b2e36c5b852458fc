/*
 * Runs HomeController's mission flows against the server. OrderDataLoad loads the missions and
 * opens OrderList_New, and MissionRecieveReward receives one mission's reward. A load against an
 * unreachable address sets GameRetry's status, so the warning's OK button can run the same load
 * again once the address is restored.
 */
using UnityEngine.Events;
using UnityEngine;
using Xunit;

// The mission flows (HomeController.OrderDataLoad / MissionRecieveReward) and their retry.
public class MissionTests : UserScene
{
	void LoadMissions()
	{
		// The wait ends once OrderList_New appears, not when OrderDataLoad's coroutine ends.
		Run(GameCore.instance.LoadC<HomeController>().OrderDataLoad(0), () => InMain("OrderList_New") != null);
	}

	[Fact]
	public void TheMissionListLoadsTheMissionsAndOpensTheList()
	{
		LoadMissions();

		Assert.NotNull(InMain("OrderList_New").GetComponent<OrderListAction>());
		// mission 2 opens because mission 1, its condition, is cleared; the cleared one sorts last
		Assert.Equal(new[] { 2, 1 }, MasterMissionModel.FindCategoryListSort((int)MissionCategoryId.NORMAL).ConvertAll(x => x.id));
		Assert.Equal("3/3", MasterMissionModel.Find(x => x.id == 1).achivementText);
		Assert.True(MasterMissionModel.isMissionNotRecieveAll());
	}

	[Fact]
	public void ReceivingARewardMarksTheMissionReceived()
	{
		LoadMissions();
		// Counts the calls of the static callbackMissionRecieve event; the listener is removed
		// right after the flow so that it does not outlive this test.
		int called = 0;
		UnityAction count = () => called++;
		MasterMissionModel.callbackMissionRecieve.AddListener(count);
		Run(GameCore.instance.LoadC<HomeController>().MissionRecieveReward(UserMissionModel.FindId(1)));
		MasterMissionModel.callbackMissionRecieve.RemoveListener(count);

		Assert.Equal("21", Sent("mission/receive_reward")["user_mission_id"]);
		Assert.True(MasterMissionModel.Find(x => x.id == 1).isRecieve);
		Assert.False(MasterMissionModel.isMissionNotRecieveAll());
		Assert.Equal(1100, UserModel.myUser.gameMoney);
		Assert.Equal(1, called);
	}

	[Fact]
	public void AFailedLoadIsRetriedForTheSameScreen()
	{
		// The working address is kept so it can be put back before the retry.
		string url = GameApi.url;
		GameApi.url = "http://127.0.0.1:1/";
		Run(GameCore.instance.LoadC<HomeController>().OrderDataLoad(0));
		Assert.Equal(GameRetry.RetryStatus.HomeOrderDataLoad, GameRetry.retryStatus);

		GameApi.url = url;
		InMain("WindowWarning").GetComponent<RetryWindowAction>().ActionOK();
		// ActionOK is expected to run the load again against the restored address; it gets up to
		// 3000 frames for the list to appear, and GameRetry.type must then be back at 0.
		Engine.Run(3000, () => InMain("OrderList_New") != null);
		Assert.NotNull(Sent("mission/data_load"));
		Assert.Equal(0, GameRetry.type);
	}
}

/*
 * Runs UserController.Login and HomeController flows against the scene's answers. It checks the
 * posted fields, the GameLogin and user state the answers fill, and which screen appears in Main.
 * Login holds the shared check_total_login answer without its closing brace, so each test closes
 * it or adds a field first.
 */
using System;
using Xunit;

// The login route (UserController.Login/Route) and the home screen's flows (HomeController).
public class HomeTests : UserScene
{
	const string Login = "{\"status\":true,\"helper_friend_point\":20,\"helper_count\":2,\"regular_reward_rank\":-1,"
		+ "\"between_info_login_bonus\":[{\"present_type\":2,\"present_id\":0,\"present_value\":500}],"
		+ "\"user_login\":{\"total_count\":2,\"read_count\":1}";

	[Fact]
	public void LoginKeepsTheDaysInfoAndRoutesToHome()
	{
		Serve("user/check_total_login", Login + "}");
		Run(GameCore.instance.LoadC<UserController>().Login(), () => InMain("Main_New") != null);

		Assert.Equal("standin0001", Sent("user/check_total_login")["game_key"]);
		Assert.Equal(20, GameLogin.addFrindPoint);
		// Present type 2 with value 500 is shown as "500G".
		Assert.Equal("500G", GameLogin.bonusRewards[0].displayName);
		Assert.True(UserModel.myUser.isLoginReadSync);
		Assert.NotNull(InMain("Main_New").GetComponent<HomeMainAction>());
	}

	[Fact]
	public void AQuestLeftUnfinishedIsOfferedAgainInsteadOfHome()
	{
		Serve("user/check_total_login", Login + ",\"user_quest_action\":{\"master_quest_id\":3}}");
		// When user_quest_action is present, login offers that quest in WindowBattleWarning and
		// never opens home.
		Run(GameCore.instance.LoadC<UserController>().Login(), () => InMain("WindowBattleWarning") != null);

		Assert.Null(InMain("Main_New"));
		Assert.NotNull(InMain("WindowBattleWarning").GetComponent<WarningAction>());
	}

	[Fact]
	public void HomeOnANewDayLogsInAgain()
	{
		// A last login dated yesterday sends home through login first; with today's date, Main_New
		// opens directly.
		GameLogin.lastLoginDate = XDate.NowDate.AddDays(-1);
		Run(GameCore.instance.LoadC<HomeController>().MainFromNonTitle(), () => Sent("user/check_total_login") != null);
		Assert.Null(InMain("Main_New"));

		GameLogin.lastLoginDate = XDate.NowDate;
		Run(GameCore.instance.LoadC<HomeController>().MainFromNonTitle());
		Assert.NotNull(InMain("Main_New"));
	}

	[Fact]
	public void TheStoreReviewRewardIsAskedForOnlyOnce()
	{
		Run(GameCore.instance.LoadC<HomeController>().StoreReviewReward(2));
		Assert.Equal("2", Sent("game/get_store_review_reward")["type"]);
		Assert.True(UserFlagModel.IsGetStoreReviewReward());
		Assert.Equal(10, UserModel.myUser.gameFreeCoin);

		// The requests are cleared under their lock, so the check below sees only what the second
		// call sent; the reward is already flagged, so nothing is asked for again.
		lock (server.Requests) server.Requests.Clear();
		Run(GameCore.instance.LoadC<HomeController>().StoreReviewReward(2));
		Assert.Null(Sent("game/get_store_review_reward"));
	}
}

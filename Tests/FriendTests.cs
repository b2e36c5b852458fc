/*
 * Runs FriendController's coroutines against the scene's answers. It checks the posted form
 * fields, the window opened in Main and the state left in UserFriendModel.
 */
using Xunit;

// The friend flows (FriendController): search, request, apply, favourite, remove, battle target.
public class FriendTests : UserScene
{
	void Search()
	{
		// A found user opens WindowWarning2 and a missing one opens WindowWarning, so the run
		// waits for either window.
		Run(GameCore.instance.LoadC<FriendController>().Search("F0000007"), () => InMain("WindowWarning2") != null || InMain("WindowWarning") != null);
	}

	[Fact]
	public void SearchingAnIdOpensTheFoundUsersWindow()
	{
		Search();

		Assert.Equal("F0000007", Sent("friend/search")["friend_id"]);
		Assert.NotNull(InMain("WindowWarning2").GetComponent<FriendConfirmAction>());
	}

	[Fact]
	public void AnIdWithoutAUserSaysSo()
	{
		// An answer with only status true carries no user, which leads to the plain warning.
		Serve("friend/search", "{\"status\":true}");
		Search();

		Assert.Null(InMain("WindowWarning2"));
		Assert.NotNull(InMain("WindowWarning"));
	}

	[Fact]
	public void AFriendRequestIsSentAsARequestMail()
	{
		Run(GameCore.instance.LoadC<FriendController>().Request(7));

		var form = Sent("mail/friend");
		// Request posts to mail/friend with the target as to_user_id and type "1".
		Assert.Equal(new[] { "7", "1" }, new[] { form["to_user_id"], form["type"] });
		Assert.NotNull(InMain("WindowWarning"));
	}

	[Fact]
	public void ApplyingMakesAFriendWithTheirUnit()
	{
		Run(GameCore.instance.LoadC<FriendController>().Apply(7));

		Assert.Equal("7", Sent("friend/apply")["friend_user_id"]);
		// The apply answer carries the friend's unit 70, read through its master unit's name; a
		// new friend starts as not favoured.
		UserFriendModel friend = UserFriendModel.GetFriend(7);
		Assert.Equal(70, friend.userUnitTemp.id);
		Assert.Equal("剣士", friend.userUnitTemp.masterUnit.name);
		Assert.False(UserFriendModel.CheckFriendFavorite(7));
	}

	[Fact]
	public void AFriendCanBeFavouredAndRemoved()
	{
		Run(GameCore.instance.LoadC<FriendController>().AddFavorite(7));
		Assert.True(UserFriendModel.CheckFriendFavorite(7));

		// Removing a friend after favouring them leaves CheckFriend false for that id.
		Run(GameCore.instance.LoadC<FriendController>().Remove(7));
		Assert.Equal("7", Sent("friend/remove")["friend_user_id"]);
		Assert.False(UserFriendModel.CheckFriend(7));
	}

	[Fact]
	public void ABattleWithAHelperAsksToConfirmTheTarget()
	{
		// Battle posts the target as from_user_id and asks for confirmation in WindowWarning2.
		Run(GameCore.instance.LoadC<FriendController>().Battle(7), () => InMain("WindowWarning2") != null);

		Assert.Equal("7", Sent("friend/battle")["from_user_id"]);
		Assert.NotNull(InMain("WindowWarning2").GetComponent<FriendConfirmAction>());
	}
}

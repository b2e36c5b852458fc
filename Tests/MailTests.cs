/*
 * Exercises MailController's mail box flows against the server. Each test lists the mails through
 * ListMails first, then accepts a present, receives or deletes in bulk, sends a mail, or reloads
 * against an unreachable address. The posted form is read back with Sent and checked together with
 * UserMailModel and the user's money.
 */
using UnityEngine;
using Xunit;

// The mail box (MailController): list, presents, bulk receive and delete, sending.
public class MailTests : UserScene
{
	/// <summary>
	/// Runs MailController.List to its end and returns the listed mail with id 11, the one the
	/// later tests accept, expect opened or expect removed; it is null if the list lacks it.
	/// </summary>
	UserMailModel ListMails()
	{
		Run(GameCore.instance.LoadC<MailController>().List());
		return UserMailModel.Find(x => x.id == 11);
	}

	[Fact]
	public void TheMailListReloadsTheMails()
	{
		ListMails();

		Assert.Equal("standin0001", Sent("mail/reload")["game_key"]);
		Assert.NotNull(InMain("MailList").GetComponent<MailListAction>());
		Assert.Equal("500G", UserMailModel.GetList()[0].displayName);
		Assert.Equal("ともだち", UserMailModel.GetRequest()[0].name);
		Assert.Equal(1, UserMailModel.GetMailCountForNew());
	}

	[Fact]
	public void AcceptingAPresentGivesItsReward()
	{
		Run(GameCore.instance.LoadC<MailController>().Present(ListMails()));

		// Form values arrive as strings, so the mail id 11 is compared as "11"; the 1500 gold is
		// 1000 from before plus the 500G present.
		Assert.Equal("11", Sent("mail/open_reward")["user_mail_id"]);
		Assert.Equal(1500, UserModel.myUser.gameMoney);
		Assert.NotNull(InMain("WindowWarning"));
	}

	[Fact]
	public void ReceivingAllMarksTheReceivedPresents()
	{
		UserMailModel mail = ListMails();
		Run(GameCore.instance.LoadC<MailController>().MultiRewardAndDelete());

		Assert.NotNull(Sent("mail/receive_mail_reward_and_delete_mail"));
		Assert.True(mail.isPresentOpen);
		Assert.Equal(1500, UserModel.myUser.gameMoney);
	}

	[Fact]
	public void DeletingAllRemovesOnlyTheMailsTheServerDeleted()
	{
		ListMails();
		Run(GameCore.instance.LoadC<MailController>().MultiDelete(true));

		var form = Sent("mail/bulk_delete");
		Assert.Equal(new[] { "3", "1", "1" }, new[] { form["type"], form["mail_status"], form["temp_status"] });
		Assert.Null(UserMailModel.Find(x => x.id == 11));
		Assert.Single(UserMailModel.GetRequest());
	}

	[Fact]
	public void SendingAMailSendsTheEscapedText()
	{
		Run(GameCore.instance.LoadC<MailController>().Send(7, "よろしく & ありがとう"));

		var form = Sent("mail/send");
		Assert.Equal("7", form["to_user_id"]);
		Assert.Equal("よろしく & ありがとう", WWW.UnEscapeURL(form["text"]));
	}

	[Fact]
	public void AFailedReloadWarnsAndKeepsTheMails()
	{
		ListMails();
		// Nothing is expected to answer on port 1 of the loopback address, so Reload fails; the
		// two mails listed before must stay in UserMailModel.
		GameApi.url = "http://127.0.0.1:1/";
		Run(GameCore.instance.LoadC<MailController>().Reload());

		Assert.NotNull(InMain("WindowWarning"));
		Assert.Equal(2, UserMailModel.FindAll(x => true).Count);
	}
}

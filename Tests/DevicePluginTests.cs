using System.Collections.Generic;
using UnityEngine;
using Xunit;

// The device plug-ins the game drives: the AP notification GameManager schedules, and the tracking GamePlugin starts.
public class DevicePluginTests : ServerScene
{
	readonly List<string> log = new List<string>();

	public DevicePluginTests()
	{
		Application.logMessageReceived += Collect;
	}

	public override void Dispose()
	{
		Application.logMessageReceived -= Collect;
		base.Dispose();
	}

	void Collect(string text, string stack, LogType type)
	{
		log.Add(text);
	}

	[Fact]
	public void AUserBelowFullApGetsTheFullApNotificationAndFullApCancelsIt()
	{
		GameValue.SetDataForMaster(new JsonObject("{\"now_date\":\"2020/01/01 12:00:00\",\"master_define_list\":[{\"key\":\"AP_CHARGE_TIME\",\"value\":\"300\"}],\"master_level\":[{\"id\":1,\"level\":1,\"need_exp\":10,\"ap\":10}]}"));
		// 6 AP short, 100 s into the next point: full in 6 * 300 - 100 s, plus GameManager's 5 s margin
		Serve("user/data_load", "{\"status\":true,\"now_app_status_for_android\":1,\"maintenance\":false,\"user\":{\"id\":1},\"user_status\":{\"name\":\"テスト\",\"level\":1,\"tutorial\":0,\"now_ap\":4,\"last_ap_heal\":\"2020/01/01 11:58:20\"}}");
		LoadUser();
		string scheduled = log.FindLast(l => l.StartsWith("LocalNotification 1 in "));
		Assert.EndsWith("s: " + GameDefine.app_name + " / APが最大です！！クエストに出かけよう！", scheduled);
		Assert.InRange(int.Parse(scheduled.Substring(23, scheduled.IndexOf("s:") - 23)), 1703, 1705);

		GameValue.SetDataForUser(new JsonObject("{\"user_status\":{\"name\":\"テスト\",\"level\":1,\"now_ap\":10,\"last_ap_heal\":\"2020/01/01 12:00:00\"}}"));
		Assert.Equal("LocalNotification cancel 1", log[log.Count - 1]);
	}

	[Fact]
	public void WithThePluginsOnTheTitleStartsTrackingAndANewUserIsReported()
	{
		// wake/start's second field turns the plug-ins on, the third Facebook
		Serve("wake/start", "0,1,1");
		Run(GameCore.instance.LoadC<MainController>().Title(), () => log.Exists(l => l.StartsWith("Partytrack.start")));
		LoadUser();

		Assert.Contains("Partytrack.start " + GameDefine.party_track_id + " (stand-in)", log);
		Assert.Contains("Partytrack.sendEvent " + GameDefine.party_track_regist_id + " (stand-in)", log);
		// the device's API level passes Facebook's 16 (Android 4.1): its init is reached
		Assert.Contains("FB.Init (stand-in)", log);
	}
}

/*
 * Builds a list card for one entry of the player's raid battle history, reusing the same
 * Coop/Button2 prefab as the help card. Generate stores the CoopGameHistoryModel through Setting
 * before UpdateUI, which branches on the history state: cleared, failed or still running. Cleared
 * and failed entries route both the card and DetailBtn to ResultAction. A running entry binds the
 * card to RetryAction and binds DetailBtn to HelpAction for the owner or RewardInfoAction for
 * others. RetryAction walks the retry flow: time check, CP check, optional CP recovery paid with
 * stones, then the retry confirmation.
 */
using UnityEngine;

public class CoopButton3Action : CommonObjectAction
{
	private CoopGameHistoryModel history = null;

	//--------------------------------------------------------------------------------
	public	static	GameObject	Generate(GameObject parent, CoopGameHistoryModel history)
	{
		// Shares its prefab with the help card, so each UpdateUI branch has to show or hide the
		// elements its state does not use.
		GameObject	obj = GameView.CreateParts("Coop/Button2", parent);
		if (obj == null)
		{
			return null;
		}
		obj.AddComponent<CoopButton3Action>();
		obj.GetComponent<CoopButton3Action>().Setting(history);
		obj.GetComponent<CoopButton3Action>().UpdateUI();
		return	obj;
	}

	//--------------------------------------------------------------------------------
	private CoopMasterEventModel	coop	{ get { return history.coop; } }

	//--------------------------------------------------------------------------------
	public	void	Setting(CoopGameHistoryModel history)
	{
		this.history = history;
	}

	//--------------------------------------------------------------------------------
	public	override	int	 margin
	{
		get{ return 20; }
	}

	public	override	int	 topHideY
	{
		get{ return 768; }
	}
	
	//--------------------------------------------------------------------------------
	public	void	UpdateUI()
	{
		// ListWindowでの表示
		CustomGameObject.FindChild(gameObject, "Title").GetComponent<UILabel>().text = coop.title;
		CustomGameObject.FindChild(gameObject, "Name").GetComponent<UILabel>().text = history.helpTeamName + "";

		GameView.UpdateButtonAction(CustomGameObject.FindChild(gameObject, "DetailBtn"), delegate() {
			CoopInfoWindowAction.Create(GameCore.instance.Main, 50000, history.coop);
		}, 1);

		// As on the help card, the user's own id wins over the friend lookup, and anyone else has
		// the badge hidden.
		var friend = UserFriendModel.Find(x=>x.userId == history.userId);
		if (history.userId == UserModel.myUser.userId)
		{
			GameView.UpdateAllSprite(CustomGameObject.FindChild(gameObject, "Friend"), "unit_select_name_bg");
			CustomGameObject.FindChild(gameObject, "Friend/Name").GetComponent<UILabel>().text = "あなた";
		}
		else if (friend != null)
		{
			GameView.UpdateAllSprite(CustomGameObject.FindChild(gameObject, "Friend"), "unit_select_number_bg");
			CustomGameObject.FindChild(gameObject, "Friend/Name").GetComponent<UILabel>().text = "フレンド";
		}
		else
		{
			CustomGameObject.FindChild(gameObject, "Friend").SetActive(false);
		}

		// 表示切替が煩雑なので、ゴリゴリ書きます
		if (history.isClear)
		{
			// 表示切り替え
			CustomGameObject.FindChild(gameObject, "HpBasePanel/HpBase").SetActive(false);
			CustomGameObject.FindChild(gameObject, "MvpDetail").SetActive(false);

			// 情報出力
			CustomGameObject.FindChild(gameObject, "Entry").GetComponent<UILabel>().text = "[FFFF00]" + "討伐成功！" + "[-]";
			CustomGameObject.FindChild(gameObject, "Detail").GetComponent<UILabel>().text = "討伐時間：" + XDate.ConvertTime2TimeText2(history.killTime);
			CustomGameObject.FindChild(gameObject, "Detail2").GetComponent<UILabel>().text = history.maxTotalDamageUserName + "";
			CustomGameObject.FindChild(gameObject, "Detail3").GetComponent<UILabel>().text = "リザルトを確認してください。";
			CustomGameObject.FindChild(gameObject, "NumCombat").GetComponent<UILabel>().text = "";
			
			CustomGameObject.FindChild(gameObject, "DetailBtn/Label").GetComponent<UILabel>().text = "リザルト";
			// The reward period counts down to validDate rather than endDate. It is written once
			// here and is not refreshed by an interval.
			CustomGameObject.FindChild(gameObject, "RewardDetail").GetComponent<UILabel>().text = "報酬受け取り期間：あと" + XDate.ConvertTime2Text(XDate.GetRemainedTime(history.validDate));
			

			// 処理切り替え
			GameView.UpdateButtonAction(CustomGameObject.FindChild(gameObject, "DetailBtn"), ResultAction, 1);
			GameView.UpdateButtonAction(gameObject, ResultAction, 1);


		}
		else if (history.isFailure)
		{
			
			// 表示切り替え
			CustomGameObject.FindChild(gameObject, "RewardSprite").SetActive(false);
			CustomGameObject.FindChild(gameObject,"RewardDetail").SetActive(false);
			CustomGameObject.FindChild(gameObject, "Detail2").SetActive(true);
			CustomGameObject.FindChild(gameObject, "MvpDetail").SetActive(false);
			CustomGameObject.FindChild(gameObject, "HpBasePanel/HpBase").SetActive(true);

			// 情報出力
			CustomGameObject.FindChild(gameObject, "Entry").GetComponent<UILabel>().text = "[FF0000]" +  "討伐失敗…" + "[-]";
			// A failed entry has no time left, so the remaining time is written as a fixed zero
			// and no interval is started.
			CustomGameObject.FindChild(gameObject, "Detail").GetComponent<UILabel>().text = "残り時間：00:00:00";
			CustomGameObject.FindChild(gameObject, "Detail2").GetComponent<UILabel>().text = "自然消滅期間：あと" + XDate.ConvertTime2Text(XDate.GetRemainedTime(history.validDate));
			CustomGameObject.FindChild(gameObject, "Detail3").GetComponent<UILabel>().text = "リザルトを確認してください。";
			CustomGameObject.FindChild(gameObject, "NumCombat").GetComponent<UILabel>().text = "";

			CustomGameObject.FindChild(gameObject, "DetailBtn/Label").GetComponent<UILabel>().text = "リザルト";

			// The slider keeps the HP left at the moment of failure, shown as nowHp over maxHp.
			GameView.UpdateSlider(CustomGameObject.FindChild(gameObject, "HpBasePanel/HpBase"), history.nowHp, history.maxHp);

			// 処理切り替え
			GameView.UpdateButtonAction(CustomGameObject.FindChild(gameObject, "DetailBtn"), ResultAction, 1);
			GameView.UpdateButtonAction(gameObject, ResultAction, 1);

			
		}
		else
		{
			// 表示切り替え
			CustomGameObject.FindChild(gameObject, "MvpDetail").SetActive(false);
			CustomGameObject.FindChild(gameObject, "HpBasePanel/HpBase").SetActive(true);

			// 情報出力
			CustomGameObject.FindChild(gameObject, "Entry").GetComponent<UILabel>().text = history.entryCount + "/" + coop.maxEntries + "参加中";
			CustomGameObject.FindChild(gameObject, "Detail").GetComponent<UILabel>().text = "残り時間：" + XDate.ConvertTime2TimeText2(XDate.GetRemainedTime(history.endDate));
			CustomGameObject.FindChild(gameObject, "Detail2").GetComponent<UILabel>().text = "";
			CustomGameObject.FindChild(gameObject, "Detail3").GetComponent<UILabel>().text = "再挑戦には魔王石１００個が必要です。";
			CustomGameObject.FindChild(gameObject, "NumCombat").GetComponent<UILabel>().text = "<" + history.nowEntryCount.ToString() + "人戦闘中>";

			CustomGameObject.FindChild(gameObject, "RewardDetail").GetComponent<UILabel>().text = "援護者レア報酬：" + coop.damageRewardList[0].displayName;
			
			GameView.UpdateSlider(CustomGameObject.FindChild(gameObject, "HpBasePanel/HpBase"), history.nowHp, history.maxHp);

			// For the raid owner, DetailBtn becomes a help-request button. For other players it
			// opens the event info window instead.
			if (history.userId == UserModel.myUser.userId)
			{
				CustomGameObject.FindChild(gameObject, "DetailBtn/Label").GetComponent<UILabel>().text = "援護依頼";

				GameView.UpdateButtonAction(CustomGameObject.FindChild(gameObject, "DetailBtn"), HelpAction, 1);
			}
			else
			{
				CustomGameObject.FindChild(gameObject, "DetailBtn/Label").GetComponent<UILabel>().text = "報酬詳細";

				GameView.UpdateButtonAction(CustomGameObject.FindChild(gameObject, "DetailBtn"), RewardInfoAction, 1);
			}

			
			// Only the running branch refreshes the clock, and the clamp keeps the label at zero
			// once endDate passes.
			SetInterval(1.0f, delegate() {
				var helpTime = XDate.GetRemainedTime(history.endDate);
				helpTime = helpTime >= 0 ? helpTime : 0;
				CustomGameObject.FindChild(gameObject, "Detail").GetComponent<UILabel>().text = "残り時間：" + XDate.ConvertTime2TimeText2(helpTime);
			});


			// In this state the card body starts the retry flow rather than showing results.
			GameView.UpdateButtonAction(gameObject, RetryAction, 1);
		}


		var troops = history.coop.troopsEnemyList();
		if (troops.Count > 0)
		{
			var enemy = troops[0];
			var unit = enemy.masterUnit;
			MasterUnitDollAction.CreateCoop(CustomGameObject.FindChild(gameObject, "UnitFrame"), unit, 0, 0);
		}


	}

	//--------------------------------------------------------------------------------
	public	void	ResultAction()
	{

		// Passes the stored resultMode and history id to AfterResult. The coroutine is started on
		// GameCore.instance, so it does not depend on this card staying alive.
		GameCore.instance.StartCoroutine(GameCore.instance.LoadC<BattleUnionController>().AfterResult(history.resultMode, history.id));
	}

	public	void	RewardInfoAction()
	{
		CoopInfoWindowAction.Create(GameCore.instance.Main, 50000, coop);
		
	}
	
	public	void	HelpAction()
	{
		// Opens the help window through the overload that calls Setting, so it shows this
		// history's room key and help state. This happens only for the raid owner.
		if (history.userId == UserModel.myUser.userId)
		{

			CoopHelpWindowAction.Create(GameCore.instance.Main, history, delegate() {}, 2000);

		}
	}

	public	void	RetryAction()
	{
		// Negative remaining time is clamped to 0 first, so the next test catches both an exactly
		// finished and an overrun raid. In that case the card is rebound to ResultAction and no
		// dialog opens.
		var helpTime = XDate.GetRemainedTime(history.endDate);
		helpTime = helpTime >= 0 ? helpTime : 0;
		if (helpTime <= 0)
		{
			GameView.UpdateButtonAction(gameObject, ResultAction, 1);
			return;
		}

		// COOP_WARNING_TIME is compared with the remaining time in both confirmation dialogs.
		// Example: with a threshold of 300 and 120 left, 120 < 300, so the low-time notice is
		// appended.
		var warning_time = MasterDefineModel.GetValueToInt("COOP_WARNING_TIME");

		// If there is enough CP, the flow goes straight to the retry confirmation, which starts
		// CoopConfirm with mode 3 when accepted.
		if (UserModel.myUser.coopNowCp >= history.coop.retryCp)
		{
			var detail = "CPを" + history.coop.retryCp + "消費して再挑戦しますか？";
			if (helpTime < warning_time)
			{
				detail += "\n\n[ffff00]※残り時間がわずかです。" + "[-]";
			}

			WarningAction.CreateForConfirm("再挑戦しますか？", detail, delegate() {
				GameCore.instance.StartCoroutine(GameCore.instance.LoadC<BattleUnionController>().CoopConfirm(3, history));
			}, delegate() {
				Debug.Log("close");
			});

		}
		else if (MasterDefineModel.GetValueToInt("RECOVERY_CP_FLAG") == 1)
		{
			// When CP is short and RECOVERY_CP_FLAG equals 1, a stone-paid CP recovery is offered
			// instead. The amounts shown come from RECOVERY_CP_STONE and MAX_CP.
			var detail = "魔王石 [FFFF00]" + MasterDefineModel.GetValueToString("RECOVERY_CP_STONE") + "[-] 個消費してCPを[FFFF00]" + MasterDefineModel.GetValueToString("MAX_CP") + "[-]回復しますか？";
			detail += "\n※超えた分は上限値にその分加算されます";
			if (helpTime < warning_time)
			{
				detail += "\n\n[ffff00]※残り時間がわずかです。" + "[-]";
			}
			
			WarningAction.CreateForConfirm("CPを回復しますか？", detail, delegate() {
				//CPを回復する処理
				if (UserModel.myUser.gameCoin >= MasterDefineModel.GetValueToInt("RECOVERY_CP_STONE")) {

					// The stone balance is checked only after the dialog is accepted. RecoveryCp
					// is started on this card rather than on GameCore.instance, so it runs only
					// while the card exists.
					StartCoroutine(GameCore.instance.LoadC<BattleUnionController>().RecoveryCp(delegate(object obj){

						WarningAction.Create("回復完了", "CPを[FFFF00]" +  MasterDefineModel.GetValueToString("MAX_CP") + "[-]回復しました。", delegate() {
							// After recovery the header is refreshed and the remaining time is
							// read again, because it may have run out while the dialogs were open.
							// Only if time remains is the retry started with mode 3.
							CoopListAction.instance.UpdateHeader();
							helpTime = XDate.GetRemainedTime(history.endDate);
							if (helpTime <= 0)
							{
								WarningAction.Create("再挑戦できません", "残り時間が０になったため、再挑戦できませんでした。", delegate() {
									GameCore.instance.StartCoroutine(GameCore.instance.LoadC<BattleUnionController>().DataLoad(3));
								}, 2000);
							}
							else
							{
								GameCore.instance.StartCoroutine(GameCore.instance.LoadC<BattleUnionController>().CoopConfirm(3, history));
							}
						}, 2000);
					}));
				} else {
					// When there are too few stones, the player is offered the coin purchase
					// screen through CoinController.DataLoad.
					WarningAction.CreateForConfirm("回復できません", "魔王石が足りないため回復できませんでした。\n魔王石を購入しますか？", delegate() {
						GameCore.instance.StartCoroutine(GameCore.instance.LoadC<CoinController>().DataLoad());
						
					}, delegate() {
						Debug.Log("cancel");
					});
				}
			}, delegate() {
				Debug.Log("no");
			});
		}
		else
		{
			// With too little CP and recovery disabled, only a warning is shown.
			WarningAction.Create("再挑戦できません。", "CPが不足しているため再挑戦できません。", 5000);
		}
	}

}

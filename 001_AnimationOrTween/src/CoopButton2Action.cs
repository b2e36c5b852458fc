/*
 * Builds and drives one list card for a cooperative raid help request held in a CoopGameHelpModel.
 * Generate instantiates the prefab under parent, stores the model through Setting and then calls
 * UpdateUI, which needs the model already set because every label reads from it. UpdateUI fills
 * the labels, binds the card and its DetailBtn to click handlers, and starts a one-second interval
 * that keeps the remaining-time label current.
 */
using UnityEngine;

public class CoopButton2Action : CommonObjectAction
{
	private CoopGameHelpModel help = null;

	public static	GameObject	Generate(GameObject parent, CoopGameHelpModel help)
	{
		// Returns null when the prefab could not be created, so callers have to check the result
		// before using it.
		GameObject	obj = GameView.CreateParts("Coop/Button2", parent);
		if (obj == null)
		{
			return null;
		}
		obj.AddComponent<CoopButton2Action>();
		obj.GetComponent<CoopButton2Action>().Setting(help);
		obj.GetComponent<CoopButton2Action>().UpdateUI();
		
		return	obj;
	}
	
	public	void	Setting(CoopGameHelpModel help)
	{
		this.help = help;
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
		// The same prefab is also laid out for history cards, so MvpDetail and Detail3 are hidden
		// and the HP slider is shown explicitly for this state.
		CustomGameObject.FindChild(gameObject, "MvpDetail").SetActive(false);
		CustomGameObject.FindChild(gameObject, "HpBasePanel/HpBase").SetActive(true);
		CustomGameObject.FindChild(gameObject, "Detail3").SetActive(false);
		
		CustomGameObject.FindChild(gameObject, "Name").GetComponent<UILabel>().text = help.helpTeamName + "";
		CustomGameObject.FindChild(gameObject, "Title").GetComponent<UILabel>().text = help.coop.title;
		CustomGameObject.FindChild(gameObject, "Detail2").GetComponent<UILabel>().text = "";
		CustomGameObject.FindChild(gameObject, "Entry").GetComponent<UILabel>().text = help.entryCount + "/" + help.coop.maxEntries + "参加中";

		CustomGameObject.FindChild(gameObject, "Detail").GetComponent<UILabel>().text = "残り時間：" + XDate.ConvertTime2TimeText2(XDate.GetRemainedTime(help.endDate));

		CustomGameObject.FindChild(gameObject, "RewardDetail").GetComponent<UILabel>().text = "援護者レア報酬：" + help.coop.damageRewardList[0].displayName;

		CustomGameObject.FindChild(gameObject, "NumCombat").GetComponent<UILabel>().text = "<" + help.nowEntryCount.ToString() + "人戦闘中>";

		GameView.UpdateSlider(CustomGameObject.FindChild(gameObject, "HpBasePanel/HpBase"), help.nowHp, help.maxHp);

		// On a click, the code first checks whether the end time has passed, then whether the
		// stored battle history count has reached SAME_TIME_COOP_BATTLE_COUNT. Only when neither
		// holds does it start CoopConfirm with mode 2. Example: with a limit of 3 and 3 history
		// entries, 3 >= 3, so the log-full warning path is taken.
		GameView.UpdateButtonAction(gameObject, delegate() {
			int battle_max = MasterDefineModel.GetValueToInt("SAME_TIME_COOP_BATTLE_COUNT");
			var current = XDate.GetRemainedTime(help.endDate);
			if (current < 0)
			{
				GameView.UpdateButtonAction(gameObject, delegate() {
					WarningAction.Create("援護できません", "残り時間が０になったため、援護できませんでした。", delegate() {
						GameCore.instance.StartCoroutine(GameCore.instance.LoadC<BattleUnionController>().DataLoad(2));
					}, 2000);
				}, 1);
			}
			else if (CoopGameHistoryModel.FindAll(x => true).Count >= battle_max) {
				var detail = "戦闘ログが" + battle_max + "件ある場合、援護が行えません。";
				detail += "\n\n※戦闘ログ画面より" + "終了済バトルのリザルトを";
				detail += "\n確認すると戦闘ログがクリアされます。";
				GameView.UpdateButtonAction(gameObject, delegate() {
					WarningAction.Create("援護できません", detail, 2000);
				}, 1);
			}
			else
			{
				GameCore.instance.StartCoroutine(GameCore.instance.LoadC<BattleUnionController>().CoopConfirm(2, help));
			}
		}, 1);
		GameView.UpdateButtonAction(CustomGameObject.FindChild(gameObject, "DetailBtn"), delegate() {
			CoopInfoWindowAction.Create(GameCore.instance.Main, 50000, help.coop);
		}, 1);

		// The user's own id is checked before the friend list, so the user's own entry gets the
		// self badge even if it is also listed as a friend. A user who is neither has the badge
		// hidden.
		var friend = UserFriendModel.Find(x=>x.userId == help.userId);
		if (help.userId == UserModel.myUser.userId)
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


		// Every second the remaining time is recomputed and clamped to 0, so the label stops at
		// zero instead of showing a negative value.
		SetInterval(1.0f, delegate() {
			var helpTime = XDate.GetRemainedTime(help.endDate);
			helpTime = helpTime >= 0 ? helpTime : 0;
			CustomGameObject.FindChild(gameObject, "Detail").GetComponent<UILabel>().text = "残り時間：" + XDate.ConvertTime2TimeText2(helpTime);
		});

		// Only the first enemy in the troop list is drawn. An empty list leaves UnitFrame as it
		// is.
		var troops = help.coop.troopsEnemyList();
		if (troops.Count > 0)
		{
			var enemy = troops[0];
			var unit = enemy.masterUnit;
			MasterUnitDollAction.CreateCoop(CustomGameObject.FindChild(gameObject, "UnitFrame"), unit, 0, 0);
		}
	}
}

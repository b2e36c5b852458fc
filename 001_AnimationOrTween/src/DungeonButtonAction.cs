/*
 * Builds one row of the dungeon list and routes taps on it. Generate chooses a story or dungeon
 * prefab, Setting stores the dungeon and row index, and UpdateUI fills text, icons and position
 * and attaches tap handlers. UpdateUI must run after Setting because every member reads
 * masterDungeon. Action stores the selection, then opens the story, an AP recovery prompt or the
 * helper window. ActionInfo opens the dungeon info.
 */
using UnityEngine;

public class DungeonButtonAction : CommonObjectAction
{
	/// <summary>
	/// Set only by Setting; UpdateUI, UpdateStoryStart, ActionInfo and Action all dereference it.
	/// </summary>
	MasterDungeonModel masterDungeon;

	/// <summary>
	/// 生成
	/// </summary>
	public static GameObject Generate(GameObject parent, MasterDungeonModel open, int line)
	{
		GameObject obj = null;
		// Story entries get the story prefab; every other dungeon gets the dungeon prefab.
		if (open.IsStory())
		{
			obj = GameView.CreateParts("World/ButtonStory", parent);
		}
		else
		{
			obj = GameView.CreateParts("World/ButtonDungeon", parent);
		}

		DungeonButtonAction com = CustomGameObject.AddComponentSafe<DungeonButtonAction>(obj);
		com.Setting(open, line);
		com.UpdateUI();

		return obj;
	}

	public void Setting(MasterDungeonModel masterDungeon, int line)
	{
		this.masterDungeon = masterDungeon;
		// line is the row index that UpdateUI uses to compute this button's vertical position.
		this.line = line;
	}

	public override int endPos { get { return base.endPos - 140; } }	// サポートだとこうしないとビューポートの端っこにくる

	/* =================================================================================== */

	private GameObject SpriteObject { get { return CustomGameObject.FindChild(this.gameObject, "Sprite"); } }
	private UILabel NameObject { get { return CustomGameObject.FindComponent<UILabel>(this.gameObject, "Name"); } }
	private UILabel DetailObject { get { return CustomGameObject.FindComponent<UILabel>(this.gameObject, "Detail"); } }
	private GameObject ClearObject { get { return CustomGameObject.FindChild(this.gameObject, "Clear"); } }
	private GameObject NewObject { get { return CustomGameObject.FindChild(this.gameObject, "New"); } }
	private UILabel CampaignObject { get { return CustomGameObject.FindComponent<UILabel>(this.gameObject, "Campaign"); } }
	private UILabel ClearSObject { get { return CustomGameObject.FindComponent<UILabel>(this.gameObject, "ClearS"); } }

	private UILabel SPObject { get { return CustomGameObject.FindComponent<UILabel>(this.gameObject, "Sp"); } }

	private UISprite BgSprite { get { return this.gameObject.GetComponent<UISprite>(); } }

	private GameObject MemoObj { get { return CustomGameObject.FindChild(this.gameObject, "Memo"); } }

	public void UpdateUI()
	{
		// The quest atlas is assigned to the icon sprite before the icon name is applied to it.
		SpriteObject.GetComponent<UISprite>().atlas = GameCore.instance.CreateAtlas("quest_1", true).GetComponent<UIAtlas>();
		// The mark is padded to two digits, so mark 7 gives "map_icon_07".
		GameView.UpdateAllSprite(SpriteObject, "map_icon_" + masterDungeon.mark.ToString("D2"));

		NameObject.text = masterDungeon.name;

		if (DetailObject != null)
		{
			DetailObject.text = masterDungeon.detail;
		}

		if (ClearObject != null)
		{
			ClearObject.SetActive(masterDungeon.isClear);
		}

		NewObject.SetActive(masterDungeon.isNew);

		// The campaign object is activated only for non-empty text, and it is never deactivated
		// here. Story entries skip this block.
		if (CampaignObject != null && masterDungeon.IsStory() == false)
		{
			string campaign = masterDungeon.masterWorld.campaignLabel;
			if (CustomString.IsNullOrEmpty(campaign) == false)
			{
				CampaignObject.gameObject.SetActive(true);
			}
			CampaignObject.text = campaign;
		}

		if (ClearSObject != null)
		{
			if (masterDungeon.IsStory())
			{
				ClearSObject.text = string.Empty;
			}
			else
			{
				// NGUI color tags wrap the status word: red when the first S clear is not yet
				// earned, yellow when it is.
				ClearSObject.text = "初回Sクリア報酬：" + (masterDungeon.isClearS == false ? "[FF6666]未獲得[-]" : "[FFFF00]獲得済[-]");
			}
		}

		// アイテムチケット制だったら
		if (masterDungeon.masterWorld.conditionType == MasterWorldModel.EntryConditionType.ItemTicket)
		{
			int count = UserItemModel.GetItemsCount(masterDungeon.conditionId);
			DetailObject.text = "[FFFF00]" + masterDungeon.masterItem.name + "[-]  所持 " + count + string.Empty;
			if (count == 0)
			{
				GameView.UpdateAllColor(this.gameObject, Color.gray, false);
			}
		}

		if (SPObject != null)
		{
			SPObject.text = "AP " + masterDungeon.apNum;
		}

		CustomGameObject.SetPositionY(this.gameObject, startPos - line * (height + 10));

		// 挑戦
		GameView.UpdateButtonAction(this.gameObject, new GameCore.Callback(Action), 1);

		bool bInfo = true;
		// ストーリー開始ボタンだったらスプライトに情報見るアタッチしない
		if (masterDungeon.IsStory() == true && CustomString.IsNullOrEmpty(masterDungeon.scenarioDetail) == true)
		{
			bInfo = false;

			// メモ消す
			if (MemoObj != null)
			{
				MemoObj.SetActive(false);
			}
		}

		if (bInfo == true)
		{
			// 情報ボタン
			GameView.UpdateButtonAction(SpriteObject, new GameCore.Callback(ActionInfo), 1);
		}
	}

	/// <summary>
	/// ストーリー開始ボタンのアップデート
	/// </summary>
	public void UpdateStoryStart()
	{
		if (ClearObject != null)
		{
			ClearObject.SetActive(masterDungeon.isClear);
		}

		NewObject.SetActive(masterDungeon.isNew);
	}

	public void ActionInfo()
	{
		// ストーリー開始ボタンはさらに分岐(シナリオタイトルとURLがなかったら情報ボタンタップではなにもしない)
		if (masterDungeon.IsStory() == true && CustomString.IsNullOrEmpty(masterDungeon.scenarioDetail) == true)
		{
			return;
		}

		GameCore.instance.StartCoroutine(GameCore.instance.LoadC<DungeonController>().Info(masterDungeon.id));
	}

	public void Action()
	{
		// The selection is stored before any check, so it stays set even when a ticket shortage
		// returns early.
		GameValue.selectDungeon = masterDungeon.id;

		// ストーリーだったら
		if (masterDungeon.IsStory() == true)
		{
			GameCore.instance.StartCoroutine(GameCore.instance.LoadC<WorldController>().PlayStory(masterDungeon.id, masterDungeon.ScenarioURL(), masterDungeon.ScenarioLabel(), this));
		}
		else
		{
			// アイテムチケット制だったら
			if (masterDungeon.masterWorld.conditionType == MasterWorldModel.EntryConditionType.ItemTicket)
			{
				int count = UserItemModel.GetItemsCount(masterDungeon.conditionId);
				// With no ticket in hand, the tap does nothing and shows no message.
				if (count < 1)
				{
					return;
				}
			}

			// APチェック
			int nowAp = UserModel.myUser.nowAp;
			int UseAp = masterDungeon.apNum;

			// Example: nowAp 5 and apNum 10 opens the recovery prompt. Equal values pass through
			// to the helper window.
			if (nowAp < UseAp)
			{
				// 「AP回復アイテムに使用する？」ウィンドウ
				GameCore.instance.StartCoroutine(GameCore.instance.LoadC<WorldController>().RecoveryApConfirm(masterDungeon));
				return;
			}

			// お手伝いウィンドウオープン
			GameCore.instance.StartCoroutine(GameCore.instance.LoadC<WorldController>().Helper());
		}
	}
}

/*
 * Shows the AP-shortage dialog for a dungeon and offers two ways to recover: the OK button uses
 * one AP recovery item, and the second OK button spends AP stones. Create stores the dungeon
 * before Init runs, because Init works out the stone cost from the dungeon's AP and the user's
 * current AP. Init then greys out whichever option the player cannot afford. When both options are
 * short, the two flags set in Init make the text, the OK label and ActionOK switch to sending the
 * player to the item shop.
 */
using UnityEngine;


public class RecoveryApConfirmAction : CommonWindowAction
{
	private MasterDungeonModel masterDungeon;
	/// <summary>
	/// Set in Init when the user holds no AP recovery item; together with isApStoneNone it selects
	/// the shop case in detail and ActionOK.
	/// </summary>
	private bool isTicketNone = false;
	private bool isApStoneNone = false;
	/// <summary>
	/// Stones needed, taken as the absolute gap between current AP and the dungeon's AP cost; e.g.
	/// 3 AP against a cost of 10 gives 7.
	/// </summary>
	private int consumeApStone;
	
	protected GameObject ButtonOK2 { get { return CustomGameObject.FindChild(Buttons, "ButtonOK2"); } }
	protected UILabel ButtonOK2Label { get { return CustomGameObject.FindComponent<UILabel>(Buttons, "ButtonOK2/Label"); } } 
	private UILabel Detail2Label { get { return CustomGameObject.FindComponent<UILabel>(Window, "Detail2"); } }
	
	public static GameObject Create(MasterDungeonModel dungeon)
	{
		var a = GameView.CreateUIPanel<RecoveryApConfirmAction>("Window/RecoveryAp", GameCore.instance.Main);
		var script = a.GetComponent<RecoveryApConfirmAction>();
		// The dungeon has to be set before Init, because Init reads its apNum.
		script.masterDungeon = dungeon;
		script.Init();
		script.PlayWindow();
		return a;
	}
	
	public override void Init()
	{
		// ボタン押下時のイベント設定
		GameView.UpdateButtonAction(ButtonOK2, ActionApStone);
		
		// AP回復アイテムの個数取得
		int itemCount = GetApItemCount();
		// Zero or fewer items greys out the item button.
		if(itemCount <= 0)
		{
			isTicketNone = true;
			
			// 消費AP回復薬制限選択時にボタン色を変更
			GameView.UpdateColor(ButtonOK, Color.gray);
		}
		
		// 活力石個数取得
		consumeApStone = Mathf.Abs(UserModel.myUser.nowAp - masterDungeon.apNum);
		int apStoneCount = UserItemModel.GetApStoneCount();
		// Holding fewer stones than the computed cost greys out the stone button, and
		// ActionApStone then returns early.
		if(apStoneCount < consumeApStone)
		{
			isApStoneNone = true;
			
			// 消費AP回復薬制限選択時にボタン色を変更
			GameView.UpdateColor(ButtonOK2, Color.gray);
		}
		
		// Writes the current item and stone counts to the second detail label.
		Detail2Label.text = detail2;
		
		// 活力石使用ボタン上ラベルを更新
		ButtonTextOK2();
		
		// ボタン押下時のイベント設定
		base.Init();
		
		// AP回復アイテムと活力石が両方とも足りない場合
		if(isTicketNone && isApStoneNone)
		{
			// This runs after base.Init and replaces the grey set above, so the OK button becomes
			// the shop shortcut.
			ButtonOkLabel.text = "アイテム\nショップへ";
			
			// ボタンの色変更
			GameView.UpdateColor(ButtonOK, Color.white);
		}
	}
	
	protected override string title { get { return "確認"; } }
	protected override string detail
	{
		get
		{
			// アイテムの名称を取得
			var str = "APが不足しています。\n";
			// When both options are short, the text points to the shop instead of listing recovery
			// options.
			if(isApStoneNone && isTicketNone)
			{
				str += "クエストに挑戦する為のアイテムを\nアイテムショップで購入できます。\n";
				str += "\nアイテムショップへ移動しますか？";
			}
			else
			{
				var itemString = GetApItemName();
				
				str += "\n" + itemString + " [00ff00]1個[-] 消費して回復するか\n";
				str += "活力石 [00ff00]" + consumeApStone +"個[-] 消費することで\n";
				str += "クエストに挑戦すること出来ます。\n";
			}
			return str;
		}
	}
	
	protected string detail2
	{
		get
		{
			// AP回復薬個数取得
			int itemCount = GetApItemCount();
			var itemString = GetApItemName();
			
			var itemList = string.Empty;
			
			//アイテム個数表記
			itemList += "[ffff00]" + itemString + "[-] 所持数 [00ff00]" + itemCount + "個[-]\n";
			itemList += "[ffff00]活力石[-] 所持数 [00ff00]" + UserItemModel.GetApStoneCount() + "個[-]";
			return itemList;
		}
	}
	
	protected override string buttonTextOK { get { return GetApItemName() + "使用"; } }
	protected override string buttonTextNG { get { return "閉じる"; } }
	
	
	// ApRecovery２ボタン上テキスト更新
	public void ButtonTextOK2()
	{
		//消費AP回復薬ボタンラベル取得
		var label = ButtonOK2Label;
		if(label != null)
		{
			// E.g. a cost of 7 shows 活力石使用 with (7消費) on the line below.
			label.text = "活力石使用\n(" + consumeApStone + "消費)";
		}
	}
	
	public override void ActionOK()
	{
		// When both options are short, OK starts the coin shop load and closes this window.
		if (isTicketNone && isApStoneNone) 
		{
			GameCore.instance.StartCoroutine(GameCore.instance.LoadC<CoinShopController>().DataLoad());
			Destroy (gameObject);
			return;
		} 
		else if(isTicketNone)
		{
			// When items are short but stones suffice, OK does nothing, so the stone button is the
			// only way forward.
			return;
		}
		// AP回復アイテム使用API呼び出し
		GameCore.instance.StartCoroutine(GameCore.instance.LoadC<WorldController>().ItemUsed(MasterDefineModel.GetApRecoveryItemId()));
		Destroy (gameObject);
	}
	public override void ActionNG()
	{
		base.ActionNG ();
	}
	
	//消費AP回復薬ボタン
	public void ActionApStone()
	{
		// Does nothing when stones are short, so the greyed button stays inert.
		if(isApStoneNone)
		{
			return;
		}
		
		//AP回復アクション
		GameCore.instance.StartCoroutine(GameCore.instance.LoadC<WorldController>().Helper());
		Destroy (gameObject);
	}
	
	public int GetApItemCount()
	{
		return UserItemModel.GetItemsCount(MasterDefineModel.GetApRecoveryItemId());
	}
	
	private string GetApItemName()
	{
		// ダンジョン攻略用AP回復アイテムを取得
		var item = MasterItemModel.Find(x=>x.id == MasterDefineModel.GetApRecoveryItemId());
		
		// 名称取得
		var name = "AP回復薬";
		// Uses the default name when master data has no item for the configured recovery item id.
		if(item != null)
		{
			name = item.name;
		}
		return name;
	}
}

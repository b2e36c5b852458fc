/*
 * Shows a confirmation window for trading arena medals for an item and lets the player choose how
 * many to trade. Create builds the panel and then calls Init, UpdateUI and PlayWindow in that
 * order; Init must come first because maxCount and the item display read the stored trade. Typing
 * in the field and pressing the four buttons all change count, and each path ends in UpdateUI,
 * which clamps count to the range 1..maxCount and then redraws the input, totals and item info.
 * ActionOK passes the final count to ArenaController.TradeExecute and closes the window.
 */
using UnityEngine;

/// <summary>
/// アイテム交換/確認ウィンドウのアクション
/// </summary>
public class ItemTradeConfirmAction : CommonWindowAction {

	/// <summary>
	/// トレードデータ
	/// </summary>
	private MasterArenaTradeMedalModel trade;

	/// <summary>
	/// 枚数
	/// </summary>
	private int count = 1;

	/// <summary>
	/// 生成
	/// </summary>
	public static GameObject Create(int depth, MasterArenaTradeMedalModel trade) {

		// The panel is created under GameCore's main object at the given depth.
		GameObject obj = GameView.CreatePanel("Town/ItemConfirm", GameCore.instance.Main, depth);
		obj.AddComponent<ItemTradeConfirmAction>();

		// The inner main panel is set one depth above the given depth, so it draws above the outer
		// panel.
		UIPanel panel = obj.GetComponent<ItemTradeConfirmAction>().MainPanel.GetComponent<UIPanel>();
		panel.depth = depth + 1;

		obj.GetComponent<ItemTradeConfirmAction>().Init(trade);
		obj.GetComponent<ItemTradeConfirmAction>().UpdateUI();
		obj.GetComponent<ItemTradeConfirmAction>().PlayWindow();
		return obj;
	}

	/// <summary>
	/// 街データ
	/// </summary>
	private MasterTownModel shop {
		get{ return MasterTownModel.GetSelectShop(); }
	}

	/// <summary>
	/// 最大枚数
	/// </summary>
	private int maxCount {
		get {

			// The limit is the smallest of three values: medals held divided by the unit price,
			// the per-trade sell limit (skipped when isInfinite is true), and masterItem.count.
			// For example, 250 medals at sellValue 100 gives 2; a sell limit of 1 lowers that to
			// 1; a masterItem.count of 5 leaves it at 1.
			int count = UserModel.myUser.arenaMedal / trade.sellValue;

			if ( !trade.isInfinite && trade.maxSellCount < count ) {
				count = trade.maxSellCount;
			}
			if ( masterItem.count < count ) {
				return masterItem.count;
			}
			return count;
		}
	}

	/// <summary>
	/// アイテムの情報
	/// </summary>
	private MasterItemModel masterItem {
		get {return trade.masterItem;}
	}

	/// <summary>
	/// タイトル
	/// </summary>
	protected override string title
	{
		get {return "メダル交換確認";}
	}
	protected override string detail
	{
		get {return "交換しますか？";}
	}

	/// <summary>
	/// 入力(UI)
	/// </summary>
	protected GameObject Input {
		get { return CustomGameObject.FindChild(Window, "Input"); }
	}
	protected UIInput uiInput {
		get { return Input.GetComponent<UIInput>(); }
	}

	/// <summary>
	/// 初期化
	/// </summary>
	public void Init(MasterArenaTradeMedalModel trade) {
		// Base initialisation runs before trade is stored. The change handler is registered only
		// after that, and the item panel can only be filled once trade is set.
		Init();
		this.trade = trade;
		uiInput.onChange.Add(new EventDelegate(CallbackChange));
		UpdateItemDetail();
	}

	/// <summary>
	/// 入力値変更時
	/// </summary>
	public void CallbackChange() {
		// On a parse failure, TryParse writes 0 into count. The field is then set back to "0", and
		// UpdateUI raises count to 1 and rewrites the field.
		if ( int.TryParse(uiInput.value, out count) ) {
			UpdateUI();
		}
		// 戻す
		else {
			uiInput.value = count.ToString();
			UpdateUI();
		}
	}

	/// <summary>
	/// UI更新
	/// </summary>
	public void UpdateUI() {
		// 最大
		if (count > maxCount) {
			// The upper clamp runs before the lower one. If maxCount is 0, count therefore ends at
			// 1.
			count = maxCount;
		}
		if (count < 1) {
			count = 1;
		}
		UpdateInput();
		UpdateItemDetail();
	}
	/// <summary>
	/// 入力値表示を更新
	/// </summary>
	private void UpdateInput() {
		GameView.UpdateButtonAction(
			CustomGameObject.FindChild(Input, "UpButton"), new GameCore.Callback(ActionUp), 1);
		GameView.UpdateButtonAction(
			CustomGameObject.FindChild(Input, "DownButton"), new GameCore.Callback(ActionDown), 1);
		GameView.UpdateButtonAction(
			CustomGameObject.FindChild(Input, "MaxButton"), new GameCore.Callback(ActionMax), 1);
		GameView.UpdateButtonAction(
			CustomGameObject.FindChild(Input, "MinButton"), new GameCore.Callback(ActionMin), 1);

		// The total label is count times the unit price. For example, 3 items at sellValue 100
		// shows 300 medals.
		uiInput.value = count.ToString();
		CustomGameObject.FindChild(Input, "Detail").GetComponent<UILabel>().text = "(最大 "+maxCount +")";
		CustomGameObject.FindChild(Window, "Total").GetComponent<UILabel>().text = "合計　メダル "+ (count * trade.sellValue) + "枚";
		CustomGameObject.FindComponent<UILabel>(Window, "Coin").text = "(所持数 "+UserModel.myUser.arenaMedal + "枚)";
	}

	/// <summary>
	/// 増加
	/// </summary>
	private void ActionUp() {
		// This clamps at once and then clamps again through UpdateUI, which also redraws the
		// labels.
		count++;
		if (count > maxCount) {
			count = maxCount;
		}
		UpdateUI();
	}

	/// <summary>
	/// 減少
	/// </summary>
	private void ActionDown() {
		count--;
		if (count < 1) {
			count = 1;
		}
		UpdateUI();
	}

	/// <summary>
	/// 最大数へ
	/// </summary>
	private void ActionMax() {
		// When maxCount is 0, UpdateUI lifts this value to 1.
		count = maxCount;
		UpdateUI();
	}

	/// <summary>
	/// 最小数へ
	/// </summary>
	private void ActionMin() {
		count = 1;
		UpdateUI();

	}

	/// <summary>
	/// アイテムの情報更新
	/// </summary>
	private void UpdateItemDetail() {

		CustomGameObject.FindChild(Window, "ItemInfo/Name").GetComponent<UILabel>().text = masterItem.name;

		// 消費アイテムを使わない
		CustomGameObject.FindChild(Window, "ItemInfo/Consume").SetActive(false);

		// アイコンの名前
		masterItem.ChangeSprite(CustomGameObject.FindChild(Window, "ItemInfo/Icon").GetComponent<UISprite>());

		// 説明
		CustomGameObject.FindChild(Window, "ItemInfo/ItemDetail").GetComponent<UILabel>().text = masterItem.detail;

		// 詳細
		CustomGameObject.FindChild(Window, "ItemInfo/StDetail/Detail").GetComponent<UILabel>().text = masterItem.longDisplayDetail;

		// 属性
		CustomGameObject.FindComponent<UISprite>(Window, "ItemInfo/Element").spriteName = masterItem.ElementSpriteName();

		// レア度
		UISprite rankSprite = CustomGameObject.FindChild(Window, "ItemInfo/Rank").GetComponent<UISprite>();
		// The rank sprite is shown with rareSpriteName only when isShowRare is true; otherwise it
		// is hidden.
		if ( rankSprite != null ) {
			if ( masterItem.isShowRare ) {
				rankSprite.gameObject.SetActive(true);
				rankSprite.spriteName = masterItem.rareSpriteName;
			}
			else {
				rankSprite.gameObject.SetActive(false);
			}
		}


	}

	/// <summary>
	/// OK ボタンアクション
	/// </summary>
	public override void ActionOK () {
		// The coroutine runs on GameCore rather than on this component, because this window is
		// destroyed on the next line and Unity stops coroutines owned by a destroyed object.
		GameCore.instance.StartCoroutine(GameCore.instance.LoadC<ArenaController>().TradeExecute(trade, count));
		Destroy(gameObject);
	}

	/// <summary>
	/// アイコンの位置を調整
	/// </summary>
	private void SetIconPosition() {
		// アイコンと名前を中央に
		CustomGameObject.SetPositionX(
			CustomGameObject.FindChild(Window, "ItemInfo/Icon"),
			- CustomGameObject.FindChild(Window, "ItemInfo/Icon").GetComponent<UISprite>().width/2
			+ (-CustomGameObject.FindChild(Window, "ItemInfo/Name").GetComponent<UILabel>().width/2));
	}

	/// <summary>
	/// ウィンドウを開いた時
	/// </summary>
	public override void ActionOpenWindow () {
		base.ActionOpenWindow();
	}


}

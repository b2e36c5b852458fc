/*
 * Casino-chip purchase window built on PayWindowAction. Create places it under GameCore's main
 * object at the given depth, switches it to single mode, builds the list, plays the window and
 * subscribes UpdateListUI to the shop's item-executed event so rows refresh after a purchase.
 * OnDestroy and the finalizer remove that listener. Rows are named "Show" plus their index and
 * reused on refresh, and the grid and scroll bar are reset only when new rows were created.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class CasinoShopWindowAction : PayWindowAction {
	/*
	 * Main Method
	 */

	// GameObjectの作成.
	public static GameObject Create (int depth)
	{
		GameObject obj = GameView.CreateUIPanel<CasinoShopWindowAction> ("Casino/CasinoShopWindow", GameCore.instance.Main, depth);

		CasinoShopWindowAction action = obj.AddComponentSafe<CasinoShopWindowAction>();
		action.Init();
		action.UpdateUI();
		action.PlayWindow();
		// Subscribed after the first UpdateUI, so later list refreshes come from purchase
		// completions or ReCreate.
		MasterItemShopModel.callbackItemExecuteEnd.AddListener(action.UpdateListUI);
		
		return obj;
	}
	
	~CasinoShopWindowAction()
	{
		MasterItemShopModel.callbackItemExecuteEnd.RemoveListener(UpdateListUI);
	}

    void OnDestroy()
    {
        MasterItemShopModel.callbackItemExecuteEnd.RemoveListener(UpdateListUI);
    }
	
	// ダイアログ情報.
	protected override string title {
		get {
			return "カジノチップ購入";
		}
	}
	
	protected override string detail { 
		get {
			// The [FFFF00] ... [-] pairs are NGUI color tags that show the chip and gold counts in
			// yellow.
			return "所持カジノチップ [FFFF00]" + UserModel.myUser.casinoChip + " [-]枚\n"
				+ "所持ゴールド[FFFF00] " + UserModel.myUser.gameMoney + " [-]G";
		}
	}
	
	protected override string buttonTextOK {
		get {
			return "はい";
		}
	}
	
	protected override string buttonTextNG {
		get {
			return "閉じる";
		}
	}
	
	// 初期化
	public override void Init() {
		base.Init ();
		this.SingleMode();
	}
	
	// スクロールバー.
	public override GameObject ScrollPanel {
		get {
			return CustomGameObject.FindChild(Window, "ScrollPanel");
		}
	}
	
	// スクロールグリッド.
	protected UIGrid ScrollGrid {
		get {
			if (ScrollPanel != null) {
				return CustomGameObject.FindComponent<UIGrid>(ScrollPanel, "Objects");
			}
			return null;
		}
	}
	
	// ショップリスト取得.
	// カジノチップリストのみ.
	public List<MasterItemShopModel> shops {
		get {
			// カジノチップフィルター.
			List<MasterItemShopModel> shopItems = MasterItemShopModel.FindAll(x => (
				x.isPlaceCasinoChip // チャージタイプが　カジノチップ一覧
					&& x.isOpen
					)
			);
			
			// ソート.
			shopItems.Sort((x, y) => {
				// Sellable items come first, then higher priority, then lower id; for example
				// priorities 5 and 3 give 3 - 5 = -2, so the priority 5 item sorts first.
				if (x.checkEnableSell != y.checkEnableSell) {
					return x.checkEnableSell ? -1 : 1;
				} else {
					// 優先度ソート.
					int ret = y.priority - x.priority;
					return ret == 0 ? x.id - y.id : ret;
				}
			});
			
			return shopItems;
		}
	}

	// リスト更新.
	protected override void UpdateListUI() {
		List<MasterItemShopModel> datas = this.shops;
		
		// 増えていたらGrid整列したいので.
		bool reposition = false;
		// Rows are matched to items by index; rows whose index is past the current count are left
		// untouched.
		for (int i = 0; i < datas.Count; i++) {
			GameObject obj = CustomGameObject.FindChild(Objects, "Show" + i);
			if (obj == null) {
				// 初回は生成.
				obj = CoinShopButtonAction.Generate(Objects, datas[i]);
				// A row that fails to generate is skipped without a name, so the next refresh
				// tries to create it again.
				if (obj == null) continue;
				obj.name = "Show" + i;
				reposition = true;
			} else {
				obj.SetActive (true);
				// An existing row is shown and rebound to whatever item now sorts at its index.
				obj.GetComponent<CoinShopButtonAction>().Setting(datas[i]);
				obj.GetComponent<CoinShopButtonAction>().UpdateUI();
			}
		}

		// 増えた場合に整列.
		if (reposition) {
			UIGrid grid = this.ScrollGrid;
			if (grid != null) {
				grid.Reposition();
			}
			// スクロールバー更新.
			SettingScroll();
		}
	}
	
	/*
	 * ボタンアクション
	 */
	
	// OKアクション.
	public override void ActionOK() {
	}
	
	// NGアクション.
	public override void ActionNG() {
		// Destroying the window runs OnDestroy, which removes the purchase listener.
		Destroy(this.gameObject);
	}
	
	// 再生成.
	public override void ReCreate ()
	{
		// Refreshes the rows and rebuilds the detail text with the current chip and gold counts.
		this.UpdateListUI ();
		SettingDetail(detail);
	}

}

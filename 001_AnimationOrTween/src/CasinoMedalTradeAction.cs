/*
 * Lists the casino exchange items as buttons and refreshes them after each trade. Create builds
 * the panel, draws the list once, then subscribes UpdateUI and UpdateHeader to
 * MasterItemShopModel.callbackItemExecuteEnd. OnDestroy and the finalizer both unsubscribe them
 * again. UpdateList reuses children named "Show" plus the index or generates missing ones, and it
 * repositions the grid only when something new was created.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// カジノメダル交換所アクション
/// </summary>
public class CasinoMedalTradeAction : CommonUIAction
{
	~CasinoMedalTradeAction()
	{
		MasterItemShopModel.callbackItemExecuteEnd.RemoveListener(UpdateUI);
		MasterItemShopModel.callbackItemExecuteEnd.RemoveListener(UpdateHeader);
	}

	private void OnDestroy()
	{
		// The shared event would otherwise keep calling a destroyed panel.
		MasterItemShopModel.callbackItemExecuteEnd.RemoveListener(UpdateUI);
		MasterItemShopModel.callbackItemExecuteEnd.RemoveListener(UpdateHeader);
	}

	public static GameObject Create(GameObject parent)
	{
		GameObject obj = GameView.CreateUIPanel<CasinoMedalTradeAction>("Casino/CasinoMedalTrade", parent);
		CasinoMedalTradeAction action = obj.GetComponent<CasinoMedalTradeAction>();
		action.UpdateUI();
		// Listeners are added after the first draw, so later item executions redraw the list and
		// header.
		MasterItemShopModel.callbackItemExecuteEnd.AddListener(action.UpdateUI);
		MasterItemShopModel.callbackItemExecuteEnd.AddListener(action.UpdateHeader);
		return obj;
	}

	public List<MasterItemShopModel> shops
	{
		get
		{
			// Builds a new list on each access from shops placed in the casino trade that are
			// open.
			var list = MasterItemShopModel.FindAll(x => { return x.isPlaceCasinoTrade && x.isOpen; });
			list.Sort((x,y) => 
			{
				// Sellable items come first. Then higher priority comes first, and equal
				// priorities fall back to ascending id; for example, priorities 5 and 3 order the
				// 5 first.
				if (x.checkEnableSell != y.checkEnableSell)
				{
					return x.checkEnableSell ? -1 : 1;
				}
				var ret = y.priority - x.priority;
				return ret == 0 ? x.id - y.id : ret;
			});
			return list;
		}
	}

	public void UpdateUI()
	{
		UpdateList();
	}

	private void UpdateList()
	{
		List<MasterItemShopModel> shopList = this.shops;
		
		bool changeFlg = false;
		for( int i=0; i<shopList.Count; i++ ) {
			GameObject obj = CustomGameObject.FindChild(this.Objects, "Show" + i);
			if( obj==null ) {
				obj = CoinShopButtonAction.Generate( this.Objects, shopList[i] );
				if( obj==null ) {
					// If generation fails, the slot is skipped without a name, so the next refresh
					// tries again.
					continue;
				}
				obj.name = "Show" + i;
				changeFlg = true;
			} else {
				// An existing slot is shown again and rebound to the item now at its position in
				// the sorted list.
				obj.SetActive(true);
				obj.GetComponent<CoinShopButtonAction>().Setting( shopList[i] );
				obj.GetComponent<CoinShopButtonAction>().UpdateUI();	//再描画
			}
		}
		// Layout and scroll are reset only when new buttons were added; reused buttons keep their
		// positions.
		if( changeFlg )
		{
			UIGrid grid = this.ScrollGrid;	//交換アイテムのPosition更新
			if(grid!=null)
			{
				grid.Reposition();
			}
			this.SettingScroll();
		}
	}
	/// <summary>
	/// ヘッダのテキストを設定
	/// </summary>
	/// <returns>The title name.</returns>
	public override string GetTitleName()
	{
		return "カジノ交換所";
	}
	/// <summary>
	/// フッターの種類を設定する
	/// </summary>
	/// <returns>The footer type.</returns>
	public override int GetFooterType()
	{
		return 0;
	}
	/// <summary>
	/// 戻るボタンのControllerClass名を設定する
	/// </summary>
	/// <returns>The back contoller name.</returns>
	public override string GetBackContollerName()
	{
		// The back button goes to the "Casino" controller's "CasinoTop" method.
		return "Casino";
	}
	/// <summary>
	/// 戻るボタンのメソッド名を設定する
	/// </summary>
	/// <returns>The back method name.</returns>
	public override string GetBackMethodName()
	{
		return "CasinoTop";
	}
}

/*
 * Lists the compose recipes for the selected town, sorted by priority from high to low, then by id
 * from low to high. UpdateList keeps one row object per list index in dicScrollObj. It creates a
 * row the first time it is shown, reuses and redraws it on later calls, and hides it when
 * IsShowList is false. After the grid is repositioned, the None label shows when the list is empty
 * or Objects has no children.
 */
using UnityEngine;
using System.Collections.Generic;

using System;

/**
 * アイテムページクラス
 */
public class ComposeItemListAction : BaseTownListAction {

	private Dictionary<int, GameObject> dicScrollObj = new Dictionary<int, GameObject>();

	public static ComposeItemListAction instance = null;

	public ComposeItemListAction () {}

	public static GameObject Create (GameObject parent, int depth) {
		// Removes the previous screen's panel before the new panel becomes the static
		// instance.
		if (instance != null) DestroyImmediate(instance.gameObject);
		GameObject window = GameView.CreateUIPanel<ComposeItemListAction>("Town/TownList", parent, depth);
		instance = window.GetComponent<ComposeItemListAction>();
		window.GetComponent<ComposeItemListAction>().Init();
		window.GetComponent<ComposeItemListAction>().UpdateUI();
		return window;
	}

	protected List<MasterComposeItemModel> goods {
		get {
			List<MasterComposeItemModel> showGoodsAll = MasterTownModel.GetSelectMasterComposeItemList();
			// Priority 5 sorts before priority 3. Two recipes with equal priority fall back to id
			// order, so id 2 comes before id 7.
			showGoodsAll.Sort((x, y) => ((y.priority - x.priority) == 0 ? x.id - y.id : y.priority - x.priority));
			return showGoodsAll;
		}
	}

	protected override void UpdateList () {
		List<MasterComposeItemModel> items = goods;
		for (int i=0; i<items.Count; i++) {
			GameObject scrollObj = null;
			// Keys are list positions, not recipe ids. A cached row at index i is rebound to
			// whichever recipe sorts into that position on this call.
			if (!dicScrollObj.TryGetValue(i, out scrollObj)) {
				scrollObj = null;
			}
			if (!items[i].IsShowList()) {
				if (scrollObj != null) {
					scrollObj.gameObject.SetActive(false);
				}
			} else if (scrollObj == null) {
				scrollObj = ComposeItemAction.Generate(Objects, items[i], i);
				scrollObj.name = "Show" + i;
				dicScrollObj.AddOrReplase(i, scrollObj);
			} else {
				scrollObj.SetActive(true);
				scrollObj.GetComponent<ComposeItemAction>().Setting(items[i], i);
				scrollObj.GetComponent<ComposeItemAction>().UpdateUI();
			}
		}
		UIGrid grid = ScrollGrid;
		if (grid != null) {
			grid.Reposition();
		}
		
		if (CustomList.IsEmpty(items) || CustomGameObject.GetChildCount(Objects) == 0) {
			NoneLabel.gameObject.SetActive(true);
		} else {
			NoneLabel.gameObject.SetActive(false);
		}
	}
}

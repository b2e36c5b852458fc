using System;
using System.Collections.Generic;
using UnityEngine;

public class TownGoodsListAction : BaseTownListAction
{
	public static TownGoodsListAction instance;

	public static GameObject Create(GameObject parent, int depth)
	{
		if (instance != null) UnityEngine.Object.DestroyImmediate(instance.gameObject);
		GameObject gameObject = GameView.CreateUIPanel<TownGoodsListAction>("Town/TownList", parent, depth);
		instance = gameObject.GetComponent<TownGoodsListAction>();
		gameObject.GetComponent<TownGoodsListAction>().Init();
		gameObject.GetComponent<TownGoodsListAction>().UpdateUI();
		return gameObject;
	}

	protected List<MasterTownGoodsModel> goods
	{
		get
		{
			// Read again on each access, so the loop below sees the currently selected shop's
			// goods.
			return MasterTownModel.GetSelectGoods();
		}
	}

	protected override void UpdateList()
	{
		int num = 0;
		while (num < goods.Count)
		{
			GameObject gameObject = CustomGameObject.FindChild(Objects, "Show" + num);
			if (gameObject == null)
			{
				// Each row's line index decides its vertical position, so row order follows list
				// order.
				gameObject = TownGoodsAction.Generate(Objects, goods[num], num);
				gameObject.name = "Show" + num;
				// Lets dragging a row scroll the list; it is added only when the row is created,
				// so reused rows keep it.
				gameObject.AddComponent<UIDragScrollView>().scrollView = scrollView;
			}
			else
			{
				gameObject.SetActive(true);
				gameObject.GetComponent<TownGoodsAction>().Setting(goods[num], num);
				gameObject.GetComponent<TownGoodsAction>().UpdateUI();
			}
			num++;
		}
		UIGrid scrollGrid = ScrollGrid;
		if (scrollGrid != null)
		{
			scrollGrid.Reposition();
		}
	}
}

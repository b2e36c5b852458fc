using System;
using System.Collections.Generic;
using UnityEngine;

public class ItemSellPageAction : BaseTownPageAction
{
	public static ItemSellPageAction instance;

	public static GameObject Create(GameObject parent, int depth)
	{
		if (instance != null) UnityEngine.Object.DestroyImmediate(instance.gameObject);
		GameObject gameObject = GameView.CreateUIPanel<ItemSellPageAction>("Town/TownPage", parent, depth);
		instance = gameObject.GetComponent<ItemSellPageAction>();
		gameObject.GetComponent<ItemSellPageAction>().Init();
		gameObject.GetComponent<ItemSellPageAction>().UpdateUI();
		return gameObject;
	}

	public override void Init()
	{
		base.Init();
		GameView.UpdateButtonAction(SellButtonObj, ActionConfirm);
	}

	/// <summary>
	/// Sell confirmation opens only once at least one item is selected; an empty selection does
	/// nothing.
	/// </summary>
	public void ActionConfirm()
	{
		if (selects.Count >= 1)
		{
			GameCore.instance.StartCoroutine(GameCore.instance.LoadC<TownController>().SellListConfirm());
		}
	}

	protected override List<UserItemModel> Items
	{
		get
		{
			// The item list is fetched again on every read, so each refresh sees current holdings.
			List<UserItemModel> haves = UserItemModel.GetHaves();
			return haves;
		}
	}

	public override void UpdateList()
	{
		List<UserItemModel> items = Items;
		for (int slot = 0; slot < colCount * rowCount; slot++)
		{
			GameObject gameObject = CustomGameObject.FindChild(Objects, "Show" + slot);
			// Same paging as the owned-item page: a slot's index is offset by one full page per
			// page already passed.
			int itemIndex = (nowPage - 1) * colCount * rowCount + slot;
			// Hidden rather than destroyed, so the "Show" + slot name can be found and reused
			// later.
			if (gameObject != null && items.Count <= itemIndex)
			{
				gameObject.SetActive(false);
			}
			else
			{
				if (items.Count <= itemIndex)
				{
					continue;
				}
				if (gameObject == null)
				{
					gameObject = ItemSellAction.Generate(Objects, items[itemIndex]);
					gameObject.name = "Show" + slot;
					GameView.UpdateButtonAction(gameObject, Action, items[itemIndex]);
					gameObject.GetComponent<ItemSellAction>().Active(selects.Contains(items[itemIndex]));
				}
				else
				{
					gameObject.SetActive(true);
					gameObject.GetComponent<ItemSellAction>().Setting(items[itemIndex]);
					gameObject.GetComponent<ItemSellAction>().UpdateUI();
					GameView.UpdateButtonAction(gameObject, Action, items[itemIndex]);
					gameObject.GetComponent<ItemSellAction>().Active(selects.Contains(items[itemIndex]));
				}
			}
		}
		UIGrid scrollGrid = ScrollGrid;
		if (scrollGrid != null)
		{
			scrollGrid.Reposition();
		}
	}

	public void Action(object param)
	{
		if (param != null)
		{
			UserItemModel userItemModel = param as UserItemModel;
			// Taps on unsellable items are ignored and never reach the selection.
			if (userItemModel.isEnableSell())
			{
				if (selects.Contains(userItemModel))
				{
					selects.Remove(userItemModel);
				}
				else
				{
					// Once maxSelect items are selected, further additions are dropped silently,
					// but deselecting still works.
					if (maxSelect <= selects.Count)
					{
						return;
					}
					selects.Add(userItemModel);
				}
				// Redraws the current page so selection marks follow the change.
				ActionPage(0);
			}
		}
	}

	public override bool IsBottomDetail
	{
		get
		{
			return true;
		}
	}

	public override string GetTitleName()
	{
		return "道具売却";
	}

	public override string GetBackContollerName()
	{
		return "Town";
	}

	public override string GetBackMethodName()
	{
		return "Top";
	}
}

using System;
using System.Collections.Generic;
using UnityEngine;

public class ItemHavePageAction : BaseTownPageAction
{
	public static ItemHavePageAction instance;

	public static GameObject Create(GameObject parent, int depth)
	{
		// Tears down the previous page's panel before building a new one, so the static
		// instance only refers to the page just created.
		if (instance != null) UnityEngine.Object.DestroyImmediate(instance.gameObject);
		GameObject gameObject = GameView.CreateUIPanel<ItemHavePageAction>("Town/TownPage", parent, depth);
		instance = gameObject.GetComponent<ItemHavePageAction>();
		gameObject.GetComponent<ItemHavePageAction>().Init();
		gameObject.GetComponent<ItemHavePageAction>().UpdateUI();
		return gameObject;
	}

	public override void Init()
	{
		base.Init();
		Window2Obj.SetActive(false);
		SellButtonObj.SetActive(false);
	}

	public override void UpdateList()
	{
		for (int i = 0; i < colCount * rowCount; i++)
		{
			GameObject gameObject = CustomGameObject.FindChild(Objects, "Show" + i);
			// Index into the full item list for this slot. With 4 columns, 3 rows and page 2, slot
			// 0 maps to item 12.
			int num = (nowPage - 1) * colCount * rowCount + i;
			List<UserItemModel> items = Items;
			// Slots past the end of the list stay in the hierarchy but are hidden, so the next
			// page can reuse them.
			if (gameObject != null && items.Count <= num)
			{
				gameObject.SetActive(false);
				continue;
			}
			if (items.Count <= num)
			{
				continue;
			}
			if (gameObject == null)
			{
				gameObject = ItemPageButtonAction.Generate(Objects, items[num]);
				gameObject.name = "Show" + i;
				// Newly generated slots are bound and their selection mark set here, then skip the
				// reuse path below.
				GameView.UpdateButtonAction(gameObject, Action, items[num]);
				gameObject.GetComponent<ItemPageButtonAction>().Active(selects.Contains(items[num]));
				continue;
			}
			gameObject.SetActive(true);
			gameObject.GetComponent<ItemPageButtonAction>().Setting(items[num]);
			gameObject.GetComponent<ItemPageButtonAction>().UpdateUI();
			GameView.UpdateButtonAction(gameObject, Action, items[num]);
			gameObject.GetComponent<ItemPageButtonAction>().Active(selects.Contains(items[num]));
		}
		UIGrid scrollGrid = ScrollGrid;
		if (scrollGrid != null)
		{
			scrollGrid.Reposition();
		}
	}

	/// <summary>
	/// Tapping an owned item only opens its detail confirmation; this page keeps no selection of
	/// its own.
	/// </summary>
	public void Action(object param)
	{
		if (param != null)
		{
			UserItemModel userItem = param as UserItemModel;
			GameCore.instance.StartCoroutine(GameCore.instance.LoadC<TownController>().ItemDetailConfirm(userItem));
		}
	}

	public override string GetTitleName()
	{
		return "道具一覧";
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

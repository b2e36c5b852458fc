using UnityEngine;

public class ItemSellAction : ItemPageButtonAction
{
	public static GameObject Generate(GameObject parent, UserItemModel item)
	{
		GameObject gameObject = GameView.CreateParts("Town/GoodsButton2", parent);
		gameObject.AddComponent<ItemSellAction>();
		gameObject.GetComponent<ItemSellAction>().Setting(item);
		gameObject.GetComponent<ItemSellAction>().UpdateUI();
		return gameObject;
	}

	public override void UpdateUI()
	{
		base.UpdateUI();
		if (!(item == null))
		{
			// Items that cannot be sold stay listed but are greyed out.
			if (!item.isEnableSell())
			{
				GameView.UpdateAllColor(base.gameObject, Color.gray, false);
			}
			// A long press opens the item detail, leaving the short tap free for selecting on the
			// sell page.
			GameView.UpdateLongButtonAction(base.gameObject, ActionLong, item);
		}
	}

	public void ActionLong(object param)
	{
		if (param != null)
		{
			GameCore.instance.StartCoroutine(GameCore.instance.LoadC<TownController>().ItemDetailConfirm(param as UserItemModel));
		}
	}
}

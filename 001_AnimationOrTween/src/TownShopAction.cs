using System;
using UnityEngine;

public class TownShopAction : CommonObjectAction
{
	private MasterTownModel town;

	public static GameObject Generate(GameObject parent, MasterTownModel town, int line)
	{
		GameObject gameObject = GameView.CreateParts("Town/ShopButton", parent);
		gameObject.AddComponent<TownShopAction>();
		gameObject.GetComponent<TownShopAction>().Setting(town, line);
		gameObject.GetComponent<TownShopAction>().UpdateUI();
		return gameObject;
	}

	public void Setting(MasterTownModel town, int line)
	{
		this.town = town;
		this.line = line;
	}

	public override int endPos
	{
		get
		{
			// The end marker sits 300 units lower than the base value for shop buttons.
			return base.endPos - 300;
		}
	}

	public void UpdateUI(bool initPos = true)
	{
		CustomGameObject.FindChild(base.gameObject, "Label").GetComponent<UILabel>().text = "[000000]" + town.name + "[-]";
		UILabel uILabel = CustomGameObject.FindComponent<UILabel>(base.gameObject, "NeedRank");
		if (uILabel != null)
		{
			uILabel.text = string.Empty;
		}
		// Pass false to keep a button placed in the layout, as the recipe and strength buttons
		// are.
		if (initPos)
		{
			CustomGameObject.SetPositionX(base.gameObject, -120f);
			CustomGameObject.SetPositionY(base.gameObject, startPos - line * (height + 10));
		}
		GameView.UpdateButtonAction(base.gameObject, Action);
		// The lock overlay is optional; without a Lock child, tint and lock text are left alone.
		GameObject gameObject = CustomGameObject.FindChild(base.gameObject, "Lock");
        if (gameObject != null)
        {
            if (town.isOpen)
			{
				GameView.UpdateAllColor(base.gameObject, Color.white, false);
				gameObject.SetActive(false);
			}
			else
			{
				GameView.UpdateAllColor(base.gameObject, Color.gray, false);
				// The whole button is greyed first, then the lock overlay is turned back to white
				// so it stands out.
				GameView.UpdateAllColor(gameObject, Color.white, false);
                gameObject.SetActive(true);
				CustomGameObject.FindChild(gameObject, "Label").GetComponent<UILabel>().text = town.needDisplay;
			}
		}
	}

	public void Action()
	{
		// The selection is recorded even for a locked shop, but only an open shop leads to the
		// goods list.
		GameValue.selectValue = town.id;
		if (town.isOpen)
		{
			GameCore.instance.StartCoroutine(GameCore.instance.LoadC<TownController>().List2());
		}
	}
}

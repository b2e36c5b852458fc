/*
 * Makes one menu row button that runs either a named action or a supplied callback when clicked.
 * Generate creates the prefab, stores the label, row index and action or callback, then positions
 * the button and wires its click. The row index stacks buttons downward from startPos.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class MenuButtonAction : CommonObjectAction
{
	private GameCore.Callback callback;
	private string action = string.Empty;

	/// <summary>
	/// String-action variant. The callback stays unset and action holds the key that Action
	/// dispatches on.
	/// </summary>
	public static GameObject Generate(GameObject parent, string name, string action, string param, int line)
	{
		var obj = GameView.CreateParts("Button/MenuButton", parent);
		obj.AddComponent<MenuButtonAction>();
		obj.GetComponent<MenuButtonAction>().Setting(name, action, param, line);
		obj.GetComponent<MenuButtonAction>().UpdateUI();
		return obj;
	}

	/// <summary>
	/// Callback variant. The action stays string.Empty, so Action falls through to the callback.
	/// </summary>
	public static GameObject Generate(GameObject parent, string name, GameCore.Callback callback, int line)
	{
		var obj = GameView.CreateParts("Button/MenuButton", parent);
		obj.AddComponent<MenuButtonAction>();
		obj.GetComponent<MenuButtonAction>().Setting(name, callback, line);
		obj.GetComponent<MenuButtonAction>().UpdateUI();
		return obj;
	}

	private void UpdateName(string name)
	{
		CustomGameObject.FindChild(gameObject, "Label").GetComponent<UILabel>().text = name;
	}

	public void Setting(string name, string action, string param, int line)
	{
		UpdateName(name);
		this.line = line;
		this.action = action;
	}

	public void Setting(string name, GameCore.Callback callback, int line)
	{
		UpdateName(name);
		this.line = line;
		this.callback = callback;
	}

	public void UpdateUI()
	{
		CustomGameObject.SetPositionY(gameObject, startPos - line * (height + 10));
		GameView.UpdateButtonAction(gameObject, Action, 1);
	}

	/// <summary>
	/// Matches action against fixed keys. Most keys start a controller coroutine on
	/// GameCore.instance, so it outlives this button. The callback is invoked only when action is
	/// empty.
	/// </summary>
	public void Action()
	{
		if(action == "title")
		{
			WarningAction.CreateForTitleBack();
		}
		else if(action == "friend")
		{
			GameCore.instance.StartCoroutine(GameCore.instance.LoadC<FriendController>().List());
		}
		else if(action == "bp_heal")
		{
			GameCore.instance.StartCoroutine(GameCore.instance.LoadC<PointController>().ConfirmForBp());
		}
		else if(action == "coin")
		{
			GameCore.instance.StartCoroutine(GameCore.instance.LoadC<CoinController>().DataLoad());
		}
		else if(action == "coin_info")
		{
			GameCore.instance.StartCoroutine(GameCore.instance.LoadC<CoinController>().Info());
		}
		else if(action == "coin_shop")
		{
			GameCore.instance.StartCoroutine(GameCore.instance.LoadC<CoinShopController>().DataLoad());
		}
		else if(action == "convert_info")
		{
			GameCore.instance.StartCoroutine(GameCore.instance.LoadC<ConvertController>().Info());
		}
		else if(action == "cq_info")
		{
			GameCore.instance.StartCoroutine(GameCore.instance.LoadC<CrossQuestController>().Info());
		}
		else if(action == "code_info")
		{
			GameCore.instance.StartCoroutine(GameCore.instance.LoadC<CodeController>().Info());
		}
		else if(action == "book")
		{
			GameCore.instance.StartCoroutine(GameCore.instance.LoadC<BookController>().List());
		}
		else if(action == "lobi")
		{
			LobiOffcialCommunity.Open();
		}
		else if(action == "storeReview")
		{
			WarningAction.CreateForStoreReview(1);
		}
		else if(action == "option")
		{
			GameCore.instance.StartCoroutine(GameCore.instance.LoadC<MenuController>().OptionSettingMenu());
		}
		else if(action == "mailForm")
		{
			GameCore.instance.StartCoroutine(GameCore.instance.LoadC<MenuController>().OpenMailForm());
		}
		else if(action == string.Empty)
		{
			callback();
		}
	}
}

using System;
using System.Collections.Generic;
using UnityEngine;

public class TownTopAction : CommonUIAction
{
	public class ShopType
	{
		public const int Weapon = 1;

		public const int Guard = 2;

		public const int Item = 3;

		public const int Compose = 4;
	}

	/// <summary>
	/// Static, so the chosen shop tab survives leaving and rebuilding this screen.
	/// </summary>
	public static int nowType = 1;

	private int page;

	private List<string> messages = new List<string>();

	public static GameObject Create(GameObject parent, int depth)
	{
		GameObject gameObject = GameView.CreateUIPanel<TownTopAction>("Town/TownTop", parent, depth);
		TownTopAction component = gameObject.GetComponent<TownTopAction>();
		component.Init();
		component.UpdateUI();
		return gameObject;
	}

	private GameObject BottomPanel
	{
		get
		{
			return CustomGameObject.FindChild(BottomAnchor, "BottomPanel");
		}
	}

	private GameObject MessagePanel
	{
		get
		{
			return CustomGameObject.FindChild(BottomAnchor, "MessagePanel");
		}
	}

	private GameObject Window
	{
		get
		{
			return CustomGameObject.FindChild(BottomPanel, "Window");
		}
	}

	private GameObject Buttons
	{
		get
		{
			return CustomGameObject.FindChild(Window, "Buttons");
		}
	}

	private UISprite ShopCharaSprite
	{
		get
		{
			return CustomGameObject.FindComponent<UISprite>(Window, "Chara");
		}
	}

	private GameObject Button1Obj
	{
		get
		{
			return CustomGameObject.FindChild(Buttons, "Button1");
		}
	}

	private GameObject Button2Obj
	{
		get
		{
			return CustomGameObject.FindChild(Buttons, "Button2");
		}
	}

	private GameObject Button3Obj
	{
		get
		{
			return CustomGameObject.FindChild(Buttons, "Button3");
		}
	}

	private GameObject Button4Obj
	{
		get
		{
			return CustomGameObject.FindChild(Buttons, "Button4");
		}
	}

	private UILabel ItemCountLable
	{
		get
		{
			return CustomGameObject.FindChild(Window, "Count").GetComponent<UILabel>();
		}
	}

	private GameObject RecipeButton
	{
		get
		{
			return CustomGameObject.FindChild(TopAnchor, "RecipeButton");
		}
	}

	private GameObject StrengthButton
	{
		get
		{
			return CustomGameObject.FindChild(TopAnchor, "StrengthButton");
		}
	}

	private string titleName
	{
		get
		{
			if (showType == 1)
			{
				return "武器";
			}
			if (showType == 2)
			{
				return "防具";
			}
			if (showType == 3)
			{
				return "装飾";
			}
			if (showType == 4)
			{
				return "素材";
			}
			return string.Empty;
		}
	}

	private int showType
	{
		get
		{
			return nowType;
		}
		set
		{
			nowType = value;
		}
	}

	/// <summary>
	/// Maps a tab to the town types listed in the main shop list; each tab merges two types.
	/// </summary>
	private List<int> GetTownTypeListForShowType()
	{
		switch (showType)
		{
		case 1:
		{
			List<int> list6 = new List<int>();
			list6.Add(1);
			list6.Add(5);
			return list6;
		}
		case 2:
		{
			List<int> list5 = new List<int>();
			list5.Add(2);
			list5.Add(7);
			return list5;
		}
		case 3:
		{
			List<int> list4 = new List<int>();
			list4.Add(9);
			list4.Add(3);
			return list4;
		}
		case 4:
		{
			List<int> list3 = new List<int>();
			list3.Add(11);
			list3.Add(4);
			return list3;
		}
		default:
			return new List<int>();
		}
	}

	/// <summary>
	/// Town types for the recipe button; the material tab has none, so that button stays hidden.
	/// </summary>
	private List<int> GetTownTypeListRecipeForShowType()
	{
		switch (showType)
		{
		case 1:
		{
			List<int> list4 = new List<int>();
			list4.Add(13);
			return list4;
		}
		case 2:
		{
			List<int> list3 = new List<int>();
			list3.Add(14);
			return list3;
		}
		case 3:
		{
			List<int> list2 = new List<int>();
			list2.Add(15);
			return list2;
		}
		case 4:
			return new List<int>();
		default:
			return new List<int>();
		}
	}

	/// <summary>
	/// Town types for the strength button, one type per tab.
	/// </summary>
	private List<int> GetTownTypeListStrengthForShowType()
	{
		switch (showType)
		{
		case 1:
		{
			List<int> list4 = new List<int>();
			list4.Add(6);
			return list4;
		}
		case 2:
		{
			List<int> list3 = new List<int>();
			list3.Add(8);
			return list3;
		}
		case 3:
		{
			List<int> list2 = new List<int>();
			list2.Add(10);
			return list2;
		}
		case 4:
		{
			List<int> list = new List<int>();
			list.Add(12);
			return list;
		}
		default:
			return new List<int>();
		}
	}

	private List<MasterTownModel> shops
	{
		get
		{
			List<int> townTypeListForShowType = GetTownTypeListForShowType();
			List<MasterTownModel> list = new List<MasterTownModel>();
			using (List<int>.Enumerator enumerator = townTypeListForShowType.GetEnumerator())
			{
				while (enumerator.MoveNext())
				{
					int current = enumerator.Current;
					list.AddRange(MasterTownModel.GetShops(current));
				}
			}
			// Higher priority comes first, and ties fall back to ascending id so the order is
			// stable. For example, priorities 5 and 3 put the 5 first, and equal priorities with
			// ids 2 and 7 put id 2 first.
			list.Sort(delegate(MasterTownModel x, MasterTownModel y)
			{
				int num = y.priority - x.priority;
				return    num != 0
                       ? num
                       : x.id - y.id;
			});
			return list;
		}
	}

	private List<MasterTownModel> shopsRecipe
	{
		get
		{
			List<int> townTypeListRecipeForShowType = GetTownTypeListRecipeForShowType();
			List<MasterTownModel> list = new List<MasterTownModel>();
			using (List<int>.Enumerator enumerator = townTypeListRecipeForShowType.GetEnumerator())
			{
				while (enumerator.MoveNext())
				{
					int current = enumerator.Current;
					list.AddRange(MasterTownModel.GetShops(current));
				}
			}
			return list;
		}
	}

	private List<MasterTownModel> shopsStrength
	{
		get
		{
			List<int> townTypeListStrengthForShowType = GetTownTypeListStrengthForShowType();
			List<MasterTownModel> list = new List<MasterTownModel>();
			using (List<int>.Enumerator enumerator = townTypeListStrengthForShowType.GetEnumerator())
			{
				while (enumerator.MoveNext())
				{
					int current = enumerator.Current;
					list.AddRange(MasterTownModel.GetShops(current));
				}
			}
			return list;
		}
	}

	public void Init()
	{
		GameValue.selectHelper = -1;
		SetDepth();
		UpdateBackGround();
		MessagePanel.SetActive(false);
	}

	public void UpdateUI()
	{
		UpdateWindow();
		UpdateShopList();
		SettingTitle(titleName);
	}

	private void SetDepth()
	{
	}

	public override void UpdateHeader()
	{
		CustomGameObject.FindChild(Header, "Stone/Num").GetComponent<UILabel>().text = UserModel.myUser.gameCoin.ToString();
		CustomGameObject.FindChild(Header, "Gold/Num").GetComponent<UILabel>().text = UserModel.myUser.gameMoney.ToString();
        UpdateBackButton("Home", "MainFromNonTitle");
		SettingTitle(titleName);
	}

	private void UpdateShopList()
	{
		// The child count is taken before new rows are generated, so only rows that already
		// existed get hidden.
		int childCount = Objects.transform.childCount;
		List<MasterTownModel> list = shops;
		for (int i = 0; i < list.Count; i++)
		{
			GameObject gameObject = CustomGameObject.FindChild(Objects, "Show" + i);
			if (gameObject == null)
			{
				gameObject = TownShopAction.Generate(Objects, list[i], i);
				gameObject.name = "Show" + i;
			}
			else
			{
				gameObject.SetActive(true);
				gameObject.GetComponent<TownShopAction>().Setting(list[i], i);
				gameObject.GetComponent<TownShopAction>().UpdateUI();
			}
			// The end marker is moved for each row, so after the loop it follows the last row.
			CustomGameObject.SetPositionY(CustomGameObject.FindChild(ScrollPanel, "EndPos"), gameObject.GetComponent<TownShopAction>().endPos);
		}
		// Hides rows left over from a tab with more shops than the current one.
		for (int j = list.Count; j < childCount; j++)
		{
			GameObject gameObject2 = CustomGameObject.FindChild(Objects, "Show" + j);
			if (gameObject2 != null)
			{
				gameObject2.SetActive(false);
			}
		}
	}

	private void UpdateWindow()
	{
		GameView.UpdateButtonAction(Button1Obj, ActionWeapon);
		GameView.UpdateAllSprite(Button1Obj, (showType != 1) ? "btn_01_off" : "btn_01_on");
		GameView.UpdateButtonAction(Button2Obj, ActionArmor);
		GameView.UpdateAllSprite(Button2Obj, (showType != 2) ? "btn_01_off" : "btn_01_on");
		GameView.UpdateButtonAction(Button3Obj, ActionItem);
		GameView.UpdateAllSprite(Button3Obj, (showType != 3) ? "btn_01_off" : "btn_01_on");
		GameView.UpdateButtonAction(Button4Obj, ActionCompose);
		GameView.UpdateAllSprite(Button4Obj, (showType != 4) ? "btn_01_off" : "btn_01_on");
		ItemCountLable.text = UserModel.myUser.nowItemCount + "/" + UserModel.myUser.maxItemCount + " 個";
		GameView.UpdateButtonAction(CustomGameObject.FindChild(Window, "Item"), ActionHave);
		GameView.UpdateButtonAction(CustomGameObject.FindChild(Window, "Sell"), ActionSell);
		GameView.UpdateButtonAction(CustomGameObject.FindChild(Window, "Message"), ActionMessage);
		GameView.UpdateButtonAction(CustomGameObject.FindChild(Window, "TutorialButton"), ActionTutorialButton);
		ShopCharaSprite.spriteName = "illust_compose";
		UpdateWindowList(shopsRecipe, RecipeButton);
		UpdateWindowList(shopsStrength, StrengthButton);
	}

	private void UpdateWindowList(List<MasterTownModel> list, GameObject button)
	{
		// Starts hidden and appears only when some shop in the list is open; an empty list leaves
		// it hidden.
		button.SetActive(false);
		// Reuses any component already on the button, so repeated refreshes don't stack
		// components.
		TownShopAction townShopAction = CustomGameObject.AddComponentSafe<TownShopAction>(button);
		using (List<MasterTownModel>.Enumerator enumerator = list.GetEnumerator())
		{
			while (enumerator.MoveNext())
			{
				MasterTownModel current = enumerator.Current;
				if (current.isOpen)
				{
                    // Only the first open shop in list order is bound to the button.
                    townShopAction.Setting(current, 0);
					townShopAction.UpdateUI(false);
					button.SetActive(true);
					break;
				}
			}
		}
	}

	public void UpdateBackGround()
	{
		BgSprite.atlas = GameCore.instance.CreateUIAtlas("bg_31");
		BgSprite.spriteName = "main";
	}

	public void ActionWeapon()
	{
		showType = 1;
		UpdateUI();
	}

	public void ActionArmor()
	{
		showType = 2;
		UpdateUI();
	}

	public void ActionItem()
	{
		showType = 3;
		UpdateUI();
	}

	public void ActionCompose()
	{
		showType = 4;
		UpdateUI();
	}

	public void ActionHave()
	{
		GameCore.instance.StartCoroutine(GameCore.instance.LoadC<TownController>().Have());
	}

	public void ActionSell()
	{
		GameCore.instance.StartCoroutine(GameCore.instance.LoadC<TownController>().Sell());
	}

	public void ActionTutorialButton()
	{
		GameCore.instance.StartCoroutine(GameCore.instance.LoadC<TownController>().TutorialFarst());
	}

	public void ActionRecipeButton()
	{
		GameCore.instance.StartCoroutine(GameCore.instance.LoadC<TownController>().TutorialFarst());
	}

	public void ActionStrengthButton()
	{
		GameCore.instance.StartCoroutine(GameCore.instance.LoadC<TownController>().TutorialFarst());
	}

	public void ActionMessage()
	{
		// Message paging restarts at the first page, and earlier messages are dropped on each
		// request.
		page = 0;
		messages = new List<string>();
		StartCoroutine(ExecuteMessage());
	}

	public System.Collections.IEnumerator ExecuteMessage()
	{
		// Input is blocked for the whole request, and the extra frame lets that take effect first.
		GameCore.instance.ActiveClick(false);
		yield return null;
		GameApi gameApi = new GameApi();
		if (showType == 1)
		{
			gameApi.AddParam("scene", "message/weapon");
		}
		else if (showType == 2)
		{
			gameApi.AddParam("scene", "message/guard");
		}
		else if (showType == 3)
		{
			gameApi.AddParam("scene", "message/item");
		}
		else if (showType == 4)
		{
			gameApi.AddParam("scene", "message/compose");
		}
		gameApi.AddParam("game_key", GameValue.gameKey);
		yield return StartCoroutine(CommonController.ExecuteAndNowLoad(gameApi, false));
		// On an error or maintenance result the coroutine ends here, without turning input back on
		// in this method.
		JsonObject result = CommonController.CheckErrorStatusAndMaintenance(gameApi);
		if (result == null)
		{
			yield break;
		}
		messages = result.GetListToString("message");
		if (messages.Count == 0)
		{
			GameCore.instance.ActiveClick(true);
			yield break;
		}
		yield return null;
		MessagePanel.SetActive(true);
		UpdateMessage();
		yield return null;
		GameCore.instance.ActiveClick(true);
	}

	private void UpdateMessage()
	{
		// ExecuteMessage returns early on an empty list, so page 0 exists here.
		CustomGameObject.FindChild(MessagePanel, "Label").GetComponent<UILabel>().text = messages[page];
		GameView.UpdateButtonAction(CustomGameObject.FindChild(MessagePanel, "Sprite"), NextMessage);
	}

	public void NextMessage()
	{
		page++;
		// After the last message the panel simply closes.
		if (messages.Count > page)
		{
			UpdateMessage();
		}
		else
		{
			MessagePanel.SetActive(false);
		}
	}

	public override string GetTitleName()
	{
		return titleName;
	}

	public override string GetBackContollerName()
	{
		return "Home";
	}

	public override string GetBackMethodName()
	{
		return "MainFromNonTitle";
	}

	public override int GetFooterType()
	{
		return 2;
	}
}

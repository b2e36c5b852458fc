/*
 * Shows the mail list as four tabs over a shared pool of row objects. Create destroys any earlier
 * list, builds the panel and wires the buttons. It then selects the stored tab, so the tab
 * sprites, per-tab count badges and rows are all rebuilt from UserMailModel.GetList(). Rows are
 * named "List0", "List1" and so on under Objects. They are reused across tab switches and hidden
 * when unused, not destroyed. MailListType turns each mail's tempType into the tab number (1 to 4)
 * that the filter compares against.
 */
using UnityEngine;
using System.Collections.Generic;

public class MailListAction : CommonUIAction
{
	/// <summary>
	/// Set by Create. Create destroys the previous holder's object first, so only the newest list
	/// panel is referenced.
	/// </summary>
	public static MailListAction instance;

	/// <summary>
	/// Starts at MailListType.Gold (3), so the first UpdateUI opens the third tab. Later it keeps
	/// the last tab the user chose.
	/// </summary>
	private int selectMailListType = MailListType.Gold;

	public static GameObject Create(GameObject parent, int depth)
	{
		if(instance != null) DestroyImmediate(instance.gameObject);
		GameObject obj = GameView.CreateUIPanel<MailListAction>("Mail/MailList", parent, -1);
		instance = obj.GetComponent<MailListAction>();
		obj.name = "MailList";
		// Init must run before UpdateUI: it wires the tab and bottom buttons, and UpdateUI then
		// triggers OnTabButton to fill the list.
		obj.GetComponent<MailListAction>().Init();
		obj.GetComponent<MailListAction>().UpdateUI();

		return obj;
	}
	
	private GameObject TopButton1 { get { return CustomGameObject.FindChild(TopAnchor, "TopPanel/Window/Button1"); } }
	private GameObject TopButton2 { get { return CustomGameObject.FindChild(TopAnchor, "TopPanel/Window/Button2"); } }
	private GameObject TopButton3 { get { return CustomGameObject.FindChild(TopAnchor, "TopPanel/Window/Button3"); } }
	private GameObject TopButton4 { get { return CustomGameObject.FindChild(TopAnchor, "TopPanel/Window/Button4"); } }

	private GameObject TopButton1Count { get { return CustomGameObject.FindChild(TopAnchor, "TopPanel/Window/Button1/Count"); } }
	private GameObject TopButton2Count { get { return CustomGameObject.FindChild(TopAnchor, "TopPanel/Window/Button2/Count"); } }
	private GameObject TopButton3Count { get { return CustomGameObject.FindChild(TopAnchor, "TopPanel/Window/Button3/Count"); } }
	private GameObject TopButton4Count { get { return CustomGameObject.FindChild(TopAnchor, "TopPanel/Window/Button4/Count"); } }

	private GameObject BottomButton1 { get { return CustomGameObject.FindChild(BottomAnchor, "Window/Button1"); } }
	private GameObject BottomButton2 { get { return CustomGameObject.FindChild(BottomAnchor, "Window/Button2"); } }
	private GameObject BottomButton3 { get { return CustomGameObject.FindChild(BottomAnchor, "Window/Button3"); } }

	/// <summary>
	/// Maps tab numbers 1 to 4 to their count badges. Any other value falls back to the first
	/// badge.
	/// </summary>
	private GameObject GetTopButtonCount(int selectType)
	{
		switch (selectType)
		{
			case 1:	return TopButton1Count;
			case 2:	return TopButton2Count;
			case 3: return TopButton3Count;
			case 4: return TopButton4Count;
			default: return TopButton1Count;
		}
	}

	/// <summary>
	/// A select of 0 returns every mail. Otherwise only mails whose MailListType.GetType equals
	/// select are kept; for example, 3 keeps mails with tempType 2, 3, 4, 6 or 11.
	/// </summary>
	private List<UserMailModel> GetUserMailList(int select = 0)
	{
		List<UserMailModel> list = UserMailModel.GetList();
		if(select != 0)
		{
			list = list.FindAll(x => MailListType.GetType(x) == select);
		}
		return list;
	}

	public void Init()
	{
		UpdateButtons();
	}

	public void UpdateUI()
	{
		OnTabButton(selectMailListType);
	}

	/// <summary>
	/// Bottom buttons pass 1 to 3 to ActionButton and top buttons pass 1 to 4 to OnTabButton. These
	/// boxed ints are the params those handlers later read.
	/// </summary>
	public void UpdateButtons()
	{
		if(BottomButton1 != null) GameView.UpdateButtonAction(BottomButton1, ActionButton, 1, 1);
		if(BottomButton2 != null) GameView.UpdateButtonAction(BottomButton2, ActionButton, 2, 1);
		if(BottomButton3 != null) GameView.UpdateButtonAction(BottomButton3, ActionButton, 3, 1);

		if(TopButton1 != null) GameView.UpdateButtonAction(TopButton1, OnTabButton, 1, 1);
		if(TopButton2 != null) GameView.UpdateButtonAction(TopButton2, OnTabButton, 2, 1);
		if(TopButton3 != null) GameView.UpdateButtonAction(TopButton3, OnTabButton, 3, 1);
		if(TopButton4 != null) GameView.UpdateButtonAction(TopButton4, OnTabButton, 4, 1);
	}

	/// <summary>
	/// The param arrives as object, so it is compared through ToString. The coroutines run on
	/// GameCore.instance, so they continue even if this panel is destroyed.
	/// </summary>
	public void ActionButton(object param)
	{
		if(param.ToString() == "1")
			GameCore.instance.StartCoroutine(GameCore.instance.LoadC<MailController>().MultiRewardAndDelete());
		if(param.ToString() == "2")
			GameCore.instance.StartCoroutine(GameCore.instance.LoadC<MailController>().MultiDeleteConfirm());
		if(param.ToString() == "3")
			GameCore.instance.StartCoroutine(GameCore.instance.LoadC<MailController>().Reload());
	}

	private void OnTabButton(object param)
	{
		// The unboxing cast requires a boxed int, which UpdateButtons always supplies.
		selectMailListType = (int)param;
		UpdateTab(selectMailListType);
		UpdateUIList(selectMailListType);
	}

	private void UpdateTab(int select)
	{
		if(TopButton1 != null) GameView.UpdateAllSprite(TopButton1, select == 1 ? "btn_01_on" : "btn_01_off");
		if(TopButton2 != null) GameView.UpdateAllSprite(TopButton2, select == 2 ? "btn_01_on" : "btn_01_off");
		if(TopButton3 != null) GameView.UpdateAllSprite(TopButton3, select == 3 ? "btn_01_on" : "btn_01_off");
		if(TopButton4 != null) GameView.UpdateAllSprite(TopButton4, select == 4 ? "btn_01_on" : "btn_01_off");

		// Each badge is shown only when its type has at least one mail, whichever tab is selected.
		for(int i = 1; i <= 4; i++)
		{
			var mailList = GetUserMailList(i);
			var button = GetTopButtonCount(i);
			if(CustomList.IsEmpty(mailList))
				button.SetActive(false);
			else
				button.SetActive(true);
		}
	}

	/// <summary>
	/// Fills rows in index order. An existing "List"+i child is refreshed with
	/// MailButtonAction.Setting/UpdateUI, and a missing one is generated and named to match.
	/// </summary>
	private void UpdateUIList(int select = 0)
	{
		// Taken before any rows are generated. It bounds the hiding loop below to children that
		// existed before this call.
		int childMaxCount = Objects.transform.childCount;

		var mailList = GetUserMailList(select);
		for(int i = 0; i < mailList.Count; i++)
		{
			var obj = CustomGameObject.FindChild(Objects, "List" + i);
			if(obj != null)
			{
				obj.GetComponent<MailButtonAction>().Setting(mailList[i], i);
				obj.GetComponent<MailButtonAction>().UpdateUI();
				obj.SetActive(true);
			}
			else
			{
				obj = MailButtonAction.Generate(Objects,  mailList[i], i);
				obj.name = "List" + i;
				obj.SetActive(true);
			}
		}

		// Hides leftover rows: with 5 existing children and 3 mails, List3 and List4 are
		// deactivated.
		for(int i = mailList.Count; i < childMaxCount; i++)
		{
			var obj = CustomGameObject.FindChild(Objects, "List" + i);
			if(obj != null)
			{
				obj.SetActive(false);
			}
		}

#region Reposition
		// The grid is repositioned after rows change visibility, and the scroll is reset after
		// that.
		UIGrid grid = ScrollGrid;
		if(grid != null)
		{
			grid.Reposition();
		}
#endregion
		SettingScroll();
	}

	public override string GetTitleName()
	{
		return "プレゼント";
	}
}

public static class MailListType
{
	public const int None = 0;
	public const int Unit = 1;
	public const int Item = 2;
	public const int Gold = 3;
	public const int Other = 4;
    
	/// <summary>
	/// Maps tempType to a tab: 5 gives Unit, 1 gives Item, and 2, 3, 4, 6 and 11 give Gold.
	/// Everything else gives Other, so no mail ever gets None (0).
	/// </summary>
	public static int GetType(UserMailModel gameReward)
	{
		switch(gameReward.tempType)
		{
			case 5: return MailListType.Unit;
			case 1: return MailListType.Item;
			case 2: return MailListType.Gold;
			case 3: return MailListType.Gold;
			case 4: return MailListType.Gold;
			case 6: return MailListType.Gold;
			case 11: return MailListType.Gold;
			default: return MailListType.Other;
		}
	}
}

/*
 * Shows the equipment screen for one unit: its fixed stats, its current gear, the category filter
 * buttons and a scrolling list of items the unit can equip in the selected category. Create
 * destroys any earlier window held in the static instance field. It then calls Init to store the
 * unit, and UpdateUI to refresh every part. It also keeps the requested depth for InitEnd to apply
 * to all panels. Item lists are cached per category in temps and sorted once on first read, and
 * Reset drops that cache. The category buttons call ActionEquipSelect, which redraws only the
 * filter buttons and the list.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class EquipInfoAction : CommonUIAction
{
	/// <summary>
	/// Category shown in the list; starts at 4, the category bound to Button1.
	/// </summary>
	private int selectCategory = 4;

	/// <summary>
	/// Depth passed to Create; InitEnd applies it to every panel under this window.
	/// </summary>
	protected int depthCreate;

	/// <summary>
	/// 選択されているユニット
	/// </summary>
	private UserUnitModel userUnit;

	/// <summary>
	/// Latest window; Create destroys it before making a new one, so Create and ActionEquipSelect
	/// reach the same object.
	/// </summary>
	public static EquipInfoAction instance;

	/// <summary>
	/// カテゴリ毎の装備可能アイテムリスト
	/// </summary>
	private Dictionary<int, List<UserItemModel>> temps = new Dictionary<int, List<UserItemModel>>();

	public static GameObject Create(GameObject parent, int depth, UserUnitModel userUnit)
	{
		// The previous EquipInfoAction's GameObject is removed with it, so two windows never stack.
		if (instance != null) DestroyImmediate(instance.gameObject);

		GameObject obj = GameView.CreateUIPanel<EquipInfoAction>("Equip/EquipInfo", parent, -1);

		instance = obj.GetComponent<EquipInfoAction>();
		instance.Init(userUnit);
		instance.UpdateUI();

		instance.depthCreate = depth;

		return obj;
	}

	/// <summary>
	/// Queries the unit for the selected category only on the first read, then sorts by totalValue
	/// descending with ties by masterItemId ascending. For example, (value 30, id 9), (50, 7) and
	/// (50, 3) sort as (50, 3), (50, 7), (30, 9). Later reads return the cached, sorted list
	/// without asking the unit again.
	/// </summary>
	private List<UserItemModel> Items 
	{ 
		get 
		{
			if (!temps.ContainsKey(selectCategory))
			{
                if (selectCategory == 7)
					temps.Add(selectCategory, userUnit.GetValidEquipUserItem(selectCategory));
				else
					temps.Add(selectCategory, userUnit.GetValidEquipUserItem(selectCategory));

				List<UserItemModel> items = temps[selectCategory];
				items.Sort((x, y) => 
					{
						int result = y.totalValue() - x.totalValue();
						return result == 0 ? x.masterItemId - y.masterItemId : result;
					});
			}

			return temps[selectCategory];
		}
	}

	/// <summary>
	/// データを初期化する
	/// </summary>
	public void Init(UserUnitModel userUnit)
	{
		this.userUnit = userUnit;

		GameObject head = CustomGameObject.FindChild(TopAnchor, "Info/UnitPos");
		// Builds the unit's figure under Info/UnitPos from its id.
		DefaultDollAction.CreateNonPartyLabel(head, userUnit.id, 0, 0);

		InitDepth();
	}

	public void Reset()
	{
		// With the cache gone, the next read of Items queries and sorts each category again.
		temps = new Dictionary<int, List<UserItemModel>>();
	}

	/// <summary>
	/// Init must have run first, because every step reads userUnit and UpdateList reads Items,
	/// which queries it.
	/// </summary>
	public void UpdateUI()
	{
		UpdateUnitInfo();
		UpdateEquipSelects();
		UpdateEquipInfo();
		UpdateList();
		UpdateButtons();
	}

	private void UpdateUnitInfo()
	{
		// Each St* child's Val1 label gets the matching fixed stat of the unit.
		GameObject info = CustomGameObject.FindChild(TopAnchor, "Info/St");

		var user = userUnit;
		var name = "StHp";
		CustomGameObject.FindChild(info, name + "/Val1").GetComponent<UILabel>().text = user.fixedHp.ToString();
		name = "StMp";
		CustomGameObject.FindChild(info, name + "/Val1").GetComponent<UILabel>().text = user.fixedMp.ToString();
		name = "StAtk";
		CustomGameObject.FindChild(info, name + "/Val1").GetComponent<UILabel>().text = user.fixedAtk.ToString();
		name = "StDef";
		CustomGameObject.FindChild(info, name + "/Val1").GetComponent<UILabel>().text = user.fixedDef.ToString();
		name = "StMat";
		CustomGameObject.FindChild(info, name + "/Val1").GetComponent<UILabel>().text = user.fixedMat.ToString();
		name = "StMdf";
		CustomGameObject.FindChild(info, name + "/Val1").GetComponent<UILabel>().text = user.fixedMdf.ToString();
		name = "StSpd";
		CustomGameObject.FindChild(info, name + "/Val1").GetComponent<UILabel>().text = user.fixedSpd.ToString();
	}

	/// <summary>
	/// 装備フィルターボタンの初期化
	/// </summary>
	private void UpdateEquipSelects()
	{
		GameObject selects = CustomGameObject.FindChild(TopAnchor, "Window");
		// The number after the callback is the category handed to ActionEquipSelect on click.
		GameView.UpdateButtonAction(CustomGameObject.FindChild(selects, "Button1"), ActionEquipSelect, 4, 1);
		GameView.UpdateButtonAction(CustomGameObject.FindChild(selects, "Button2"), ActionEquipSelect, 7, 1);
		GameView.UpdateButtonAction(CustomGameObject.FindChild(selects, "Button3"), ActionEquipSelect, 7, 1);
		GameView.UpdateButtonAction(CustomGameObject.FindChild(selects, "Button4"), ActionEquipSelect, 7, 1);
		GameView.UpdateButtonAction(CustomGameObject.FindChild(selects, "Button5"), ActionEquipSelect, 8, 1);

		// A button gets the on sprite when its bound category equals selectCategory.
		GameView.UpdateAllSprite(CustomGameObject.FindChild(selects, "Button1"), selectCategory == 4 ? "btn_01_on" : "btn_01_off");
		GameView.UpdateAllSprite(CustomGameObject.FindChild(selects, "Button2"), selectCategory == 7 ? "btn_01_on" : "btn_01_off");
		GameView.UpdateAllSprite(CustomGameObject.FindChild(selects, "Button3"), selectCategory == 7 ? "btn_01_on" : "btn_01_off");
		GameView.UpdateAllSprite(CustomGameObject.FindChild(selects, "Button4"), selectCategory == 7 ? "btn_01_on" : "btn_01_off");
		GameView.UpdateAllSprite(CustomGameObject.FindChild(selects, "Button5"), selectCategory == 8 ? "btn_01_on" : "btn_01_off");
	}

	/// <summary>
	/// 装備情報を初期化する
	/// </summary>
	private void UpdateEquipInfo()
	{
		GameObject info = CustomGameObject.FindChild(TopAnchor, "Info/EquipInfo");
		// The component on Info/EquipInfo draws the unit's weapon, armour and accessory slots.
		var comp = CustomGameObject.AddComponentSafe<EquipInfoFromUnitAction>(info);

		comp.UpdateUI(userUnit);
	}
	
	/// <summary>
	/// 決定ボタンの初期化
	/// </summary>
	private void UpdateButtons()
	{
		GameObject buttons = CustomGameObject.FindChild(TopAnchor, "Info");
		// Button1 runs auto-equip; Button2 clears all equipment.
		GameView.UpdateButtonAction(CustomGameObject.FindChild(buttons, "Button1"), ActionAutoEquip, 1);
		GameView.UpdateButtonAction(CustomGameObject.FindChild(buttons, "Button2"), ActionRejectEquip, 1);
	}

	/// <summary>
	/// 「おまかせ装備」のボタンを押したら呼ばれる
	/// </summary>
	private void ActionAutoEquip()
	{
		// The coroutine runs on GameCore, so its lifetime doesn't depend on this window's
		// GameObject.
		GameCore.instance.StartCoroutine(GameCore.instance.LoadC<EquipController>().Auto(userUnit));
	}

	/// <summary>
	/// 「全てはずす」のボタンを押したら呼ばれる
	/// </summary>
	private void ActionRejectEquip()
	{
        GameCore.instance.StartCoroutine(GameCore.instance.LoadC<EquipController>().Execute(userUnit, new int[] { 0, 0, 0, 0, 0 }));
	}

	/// <summary>
	/// "ぶき", "ぼうぐ" ... のボタンを押したら呼ばれる
	/// </summary>
	/// <param name="param"></param>
	public void ActionEquipSelect(object param)
	{
		// param is the value bound in UpdateEquipSelects; ToString then int.Parse turns it back
		// into a category, for example 7. Text that isn't a number would throw a FormatException.
		selectCategory = int.Parse(param.ToString());

		// Only the filter buttons and the list depend on the category, so stats and gear aren't
		// redrawn.
		UpdateEquipSelects();
		UpdateList();
	}

	/// <summary>
	/// アイテムが増減する可能性がある為、UIのEquipItemListを都度呼び出し必要な個数だけ生成する
	/// </summary>
	private void UpdateList()
	{
		// The child count is taken before the first loop, which may add new Show panels.
		int cntPanel = Objects.transform.childCount;

		// Reuses the ShowN panel for each index and creates it when missing. For example, with 3
		// panels and 5 items, Show0 to Show2 are refreshed and Show3 and Show4 are generated.
		// Items is read from the cache on each pass.
		for (int i = 0; i < Items.Count; i++)
		{
			GameObject panel = CustomGameObject.FindChild(Objects, "Show" + i);
			if (panel == null)
			{
				panel = ItemEquipAction.Generate(Objects, userUnit, Items[i], i);
				panel.name = "Show" + i;
			}
			else
			{
				panel.SetActive(true);
				panel.GetComponent<ItemEquipAction>().Setting(userUnit, Items[i], i);
				panel.GetComponent<ItemEquipAction>().UpdateUI();
			}
		}
			
		// Hides the panels left over from a longer earlier list instead of destroying them. For
		// example, 5 children and 2 items hides Show2 to Show4.
		for (int i = Items.Count; i < cntPanel; i++)
		{
			GameObject panel = CustomGameObject.FindChild(Objects, "Show" + i);
			if (panel != null)
			{
				panel.SetActive(false);
			}
		}

		// Lays out the grid again after panels were shown or hidden, then SettingScroll runs.
		var grid = ScrollGrid;
		if (grid != null)
		{
			grid.Reposition();
		}

		SettingScroll();
	}
		

	public override string GetTitleName()
	{
		return "装備変更";
	}

	/// <summary>
	/// Back navigation goes to the Equip controller's Close method.
	/// </summary>
	public override string GetBackContollerName()
	{
		return "Equip";
	}

	public override string GetBackMethodName()
	{
		return "Close";
	}

	protected override void InitEnd()
	{
		base.InitEnd();
		// Replaces the panel depths with the depth given to Create after the base setup.
		GameView.SetUIPanelDepthAll(gameObject, depthCreate);
	}
		
	public override int GetFooterType()
	{
		return -1;
	}
}

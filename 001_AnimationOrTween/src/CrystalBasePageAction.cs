/*
 * Unit list page for choosing a unit to turn into a crystal. It supplies UnitPageCommonAction with
 * a prefix, help text, cells and tap handlers through overrides. Create keeps a single instance
 * and clears the global selection before UpdateUI builds the page.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class CrystalBasePageAction : UnitPageCommonAction
{
	public static CrystalBasePageAction instance;

	public static GameObject Create(GameObject parent, int depth)
	{
		// Only one instance is kept. The previous panel is removed before the new panel is
		// built.
		if (instance != null) DestroyImmediate (CrystalBasePageAction.instance.gameObject);
		GameObject unit_page = GameView.CreateUIPanel<CrystalBasePageAction> ("Unit/UnitPage", parent, depth);
		instance = unit_page.GetComponent<CrystalBasePageAction> ();
		instance.InitDepth ();
		// Resets the shared selection in GameValue so the new page starts with no unit chosen.
		GameValue.selectUserUnitId = -1;
		GameValue.selectList = new List<int> ();
		instance.UpdateUI ();
		return unit_page;
	}

	protected override string prefix {
		get{ return "crystal_base_unit"; }
	}

	protected override string detail {
		get{ return "クリスタル化するユニットを選択してください。\nクリスタルは同属性のユニットに装備できます。\nクリスタルを装備するステータスが変化し、\nクリスタル化したユニットのスキルが使用できるようになります。\n条件：上限開放、Lv、熟練度が全て最大のユニット"; }
	}

	public void UpdateUI()
	{
		Party.SetActive (false);
		UpdateDetailAndButtonWindow ();
		UpdateNowPageList ();
		InitPage ();
		InitDepth ();
	}

	/// <summary>
	/// The detail-window button starts the CrystalController tutorial coroutine.
	/// </summary>
	public override void ActionDetailAndButtonWindow()
	{
		GameCore.instance.StartCoroutine(GameCore.instance.LoadC<CrystalController>().TutorialFarst());
	}

	/// <summary>
	/// Builds a CrystalDollAction inside the unit panel at this index and names it Unit plus the
	/// index. LoadData later reloads an existing cell with another id.
	/// </summary>
	public override GameObject CreateData (int id, int index)
	{
		GameObject obj = CrystalDollAction.Create (
			GetUnitPanel (index),
			id,
			0, 
			0);
		obj.name = "Unit" + index;
		return obj;
	}

	public override void LoadData (GameObject obj, int id)
	{
		obj.GetComponent<CrystalDollAction> ().Load (id);
	}

	/// <summary>
	/// A tap goes on to the confirm step only for a unit whose isCrystal is set and that is not in
	/// a party; other taps do nothing. A long press opens Detail2 for any unit.
	/// </summary>
	public override void ActionUnitSelect (System.Object param)
	{
		var unit = param as UserUnitModel;
		if( unit.isCrystal && !unit.isParty )
		GameCore.instance.StartCoroutine (GameCore.instance.LoadC<CrystalController> ().Confirm (unit));
	}
	public override void ActionUnitSelectLong (System.Object param)
	{
		var unit = param as UserUnitModel;
		GameCore.instance.StartCoroutine (GameCore.instance.LoadC<UnitController> ().Detail2 (unit));
	}


	public override string GetTitleName(){
		return "クリスタル化";
	}

	/// <summary>
	/// Together with GetBackMethodName, points the back action at Unit and Top.
	/// </summary>
	public override string GetBackContollerName(){
		return "Unit";
	}

	public override string GetBackMethodName(){
		return "Top";
	}


}

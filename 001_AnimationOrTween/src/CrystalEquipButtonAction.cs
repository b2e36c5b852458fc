/*
 * A row button in the crystal equip list, built by Generate from a unit-book entry and the target
 * unit. UpdateUI places the row by its line index, marks whether this book's crystal is equipped,
 * and shows the name, element, owned and set counts and a rank sprite. A tap runs Action, which
 * unequips or equips through CrystalController.
 */
using UnityEngine;
using System;


public class CrystalEquipButtonAction : CommonObjectAction
{
	private UserUnitBookModel book;
	private UserUnitModel unit;

	/// <summary>
	/// Setting must come before UpdateUI, which reads book, unit and line.
	/// </summary>
	public static GameObject Generate(GameObject parent, UserUnitBookModel book, UserUnitModel unit, int line)
	{
		GameObject ret = GameView.CreateParts ("Crystal/ButtonEquip", parent);
		CrystalEquipButtonAction cea = ret.AddComponent<CrystalEquipButtonAction> ();
		cea.Setting (book, unit, line);
		cea.UpdateUI ();
		return ret;
	}

	public void Setting(UserUnitBookModel book, UserUnitModel unit, int line)
	{
		this.book = book;
		this.unit = unit;
		this.line = line;
	}

	/// <summary>
	/// Row 0 sits at y 165. endPos comes from the base class, and margin and topHideY return fixed
	/// values to it.
	/// </summary>
	public override int startPos{
		get{
			return 165;
		}
	}
	public override int endPos
	{
		get{
			return base.endPos;
		}
	}
	public override int margin
	{
		get{
			return 40;
		}
	}
	public override int topHideY{
		get{
			return 768;
		}
	}

	public void UpdateUI()
	{
		CustomGameObject.SetPositionY(base.gameObject, startPos - line * (height + 10));
		// The E marker shows when the unit's crystal is this book's master unit.
		CustomGameObject.FindChild (base.gameObject, "E").SetActive (book.masterUnitId == unit.crystal);
		GameView.UpdateAllSprite (base.gameObject,book.userUnitId == unit.id ? "btn_black_new_current2" : "btn_black_new");
		CustomGameObject.FindChild (base.gameObject, "Name").GetComponent<UILabel> ().text = book.masterUnit.name;
		// D2 pads the element number to two digits, so element 3 gives unit_zokusei_03.
		CustomGameObject.FindChild (base.gameObject, "Element").GetComponent<UISprite> ().spriteName = "unit_zokusei_" + book.masterUnit.element.ToString("D2");
		CustomGameObject.FindChild (base.gameObject, "Count").GetComponent<UILabel> ().text = string.Format("所持数 {0} / 設定数 {1}",book.transCount,book.settingCount);
		// Rare values 1 to 6 map to rank_d through rank_ss, and any other value leaves the sprite
		// unchanged. Only rank_ss also moves the sprite to x 151.96.
		if (book.masterUnit.masterJob.rare == 1) {
			CustomGameObject.FindChild (base.gameObject, "Rare").GetComponent<UISprite> ().spriteName = ("rank_d");
		}else
		if (book.masterUnit.masterJob.rare == 2) {
			CustomGameObject.FindChild (base.gameObject, "Rare").GetComponent<UISprite> ().spriteName = ("rank_c");
		}else
		if (book.masterUnit.masterJob.rare == 3) {
			CustomGameObject.FindChild (base.gameObject, "Rare").GetComponent<UISprite> ().spriteName = ("rank_b");
		}else
		if (book.masterUnit.masterJob.rare == 4) {
			CustomGameObject.FindChild (base.gameObject, "Rare").GetComponent<UISprite> ().spriteName = ("rank_a");
		}else
		if (book.masterUnit.masterJob.rare == 5) {
			CustomGameObject.FindChild (base.gameObject, "Rare").GetComponent<UISprite> ().spriteName = ("rank_s");
		}
		else
		if (book.masterUnit.masterJob.rare == 6) {
			CustomGameObject.FindChild (base.gameObject, "Rare").GetComponent<UISprite> ().spriteName = ("rank_ss");
			CustomGameObject.SetPositionX(CustomGameObject.FindChild (base.gameObject, "Rare"), 151.96f);
		}
		GameView.UpdateButtonAction (base.gameObject, Action);
	}

	/// <summary>
	/// If this crystal is already equipped, Equip(unit, 0) is called. Otherwise equipping needs at
	/// least one free copy (transCount minus settingCount). For example, 3 owned with 2 set leaves
	/// 1 and equips; 2 owned with 2 set does nothing.
	/// </summary>
	public void Action()
	{
		if (book.masterUnitId == unit.crystal) {
			GameCore.instance.StartCoroutine(GameCore.instance.LoadC<CrystalController> ().Equip (unit, 0));
		} else {
			if (book.transCount - book.settingCount >= 1 && book.masterUnitId != unit.crystal) {
				GameCore.instance.StartCoroutine(GameCore.instance.LoadC<CrystalController> ().Equip (unit, book.masterUnitId));
			}
		}
	}
}

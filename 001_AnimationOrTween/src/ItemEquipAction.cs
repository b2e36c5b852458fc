/*
 * Row for choosing a piece of equipment for one unit. Generate builds the ButtonEquipNew prefab,
 * stores the unit, item and row index, then draws the row. UpdateUI marks items held by another
 * unit with "E" and highlights the item this unit already holds. It greys out items whose element
 * is above 1 and differs from the unit's element. A tap asks for confirmation through
 * WarningAction when another unit holds the item, and otherwise calls EquipChangeExecute directly.
 * A long press opens the item detail view.
 */
using UnityEngine;

/**
 * このクラスはアイテム一覧ページのアイテムのアクションクラスです
 */

/**
 * ユーザーアイテムのアクションクラスです
 */
public class ItemEquipAction : CommonObjectAction {
	
	private UserItemModel item;
	private UserUnitModel unit;

	public ItemEquipAction () {}

	/**
	 * アイテムボタンを生成
	 */
	public static GameObject Generate (GameObject parent, UserUnitModel unit, UserItemModel item, int line) {
		GameObject obj;
		obj = GameView.CreateParts("Item/ButtonEquipNew", parent);
		obj.AddComponent<ItemEquipAction>();
		obj.GetComponent<ItemEquipAction>().Setting(unit, item, line);
		obj.GetComponent<ItemEquipAction>().UpdateUI();	
		return obj;
	}
	
	public void Setting (UserUnitModel unit, UserItemModel item, int line) {
		this.unit = unit;
		this.item = item;
		this.line = line;
	}

	public override int startPos {
		get {
			return 60;
		}
	}

	public override int endPos {
		get {
			return base.endPos;
		}
	}

	public override int margin {
		get {
			return 40;
		}
	}
	
	public override int topHideY {
		get {
			// 行が見えなくなる場所
			return 768;
		}
	}

	// --------------- 比較処理 -------------

	public bool isEquipItem {
		get {
			// Counts as equipped whenever userUnitId is above 0. isMineEquipItem then compares
			// that id with this unit's id.
			return item.userUnitId > 0;
		}
	}

	public bool isMineEquipItem {
		get {
			return item.userUnitId == unit.id;
		}
	}
	
	public MasterUnitModel unitFotEquipItem {
		get {
			return item.userUnit == null  ? null : item.userUnit.masterUnit;
		}
	}

	public bool isInPartyEquipItemUnit {
		get {
			return UserPartyModel.CheckUnitParty(item.userUnitId);
		}
	}

// --------------------------------------



	public void UpdateUI () {
		CustomGameObject.SetPositionY(gameObject, startPos - (line * (height + 10)));
		// The E marker appears only when a different unit holds the item. The unit's own item uses
		// the "on" button sprite instead.
		bool isDisplayE = (!isMineEquipItem) && isEquipItem;
		CustomGameObject.FindChild(gameObject, "E").SetActive(isDisplayE);
		GameView.UpdateAllSprite(gameObject, !isMineEquipItem ? "common_list_btn" : "common_list_btn_on");
		CustomGameObject.FindChild(gameObject, "Name").GetComponent<UILabel>().text = "[000000]" + item.masterItem.name + "[-]";
		// Elements 0 and 1 pass this check for any unit. Higher elements must equal the unit's
		// element, or else the row is greyed and its detail says it cannot be equipped.
		if (item.masterItem.element > 1 && item.masterItem.element != unit.element) {
			CustomGameObject.FindChild(gameObject, "Detail").GetComponent<UILabel>().text = "属性が違うため装備できません";
			GameView.UpdateAllColor(gameObject, Color.gray, false);
		} else {
			CustomGameObject.FindChild(gameObject, "Detail").GetComponent<UILabel>().text = item.masterItem.shortDisplayDetailForCompare(unit);
			GameView.UpdateAllColor(gameObject, Color.white, false);
		}
		
		item.masterItem.ChangeSprite(CustomGameObject.FindChild(gameObject, "Icon").GetComponent<UISprite>());
		CustomGameObject.FindChild(gameObject, "Count").SetActive(false);

		
		GameView.UpdateButtonAction (gameObject, Action);
		GameView.UpdateLongButtonAction (gameObject, ActionLong, item);
		CustomGameObject.FindComponent<UISprite>(gameObject, "Rank").spriteName = item.masterItem.rareSpriteName;
		CustomGameObject.FindComponent<UISprite>(gameObject, "Element").spriteName = item.masterItem.ElementSpriteName();
	}
	
	/**
	 * アクション
	 */
	public void Action () {

		// The same element test guards the tap, so a greyed row does nothing when pressed.
		if (item.masterItem.element > 1 && item.masterItem.element != unit.element) {
			return;
		}
		if (isEquipItem && !isMineEquipItem) {
			WarningAction.CreateForEquipChangeConfirm(this);
		} else {
			EquipChangeExecute();
		}
	}

	public void EquipChangeExecute () {
		if (item.masterItem.element > 1 && item.masterItem.element != unit.element) {
			return;
		}
		// Categories 4 to 8 place the id at array positions 0 to 4 in turn, with -1 in every
		// earlier position. If the slot already holds this same item, 0 is sent instead of its id;
		// for example, category 5 with equip_user_2 already this item sends {-1, 0}. Any other
		// category sends no request.
		if (item.masterItem.category == 4) {
			int itemid = unit.equip_user_1 != null ? (unit.equip_user_1.id != item.id ? item.id : 0 ) : item.id;
			GameCore.instance.StartCoroutine(GameCore.instance.LoadC<EquipController>().Execute(unit, new int[]{itemid}));
		} else if (item.masterItem.category == 5) {
			int itemid = unit.equip_user_2 != null ? (unit.equip_user_2.id != item.id ? item.id : 0 ) : item.id;
			GameCore.instance.StartCoroutine(GameCore.instance.LoadC<EquipController>().Execute(unit, new int[]{-1, itemid}));
		} else if (item.masterItem.category == 6) {
			int itemid = unit.equip_user_3 != null ? (unit.equip_user_3.id != item.id ? item.id : 0 ) : item.id;
			GameCore.instance.StartCoroutine(GameCore.instance.LoadC<EquipController>().Execute(unit, new int[]{-1, -1, itemid}));
		} else if (item.masterItem.category == 7) {
			int itemid = unit.equip_user_4 != null ? (unit.equip_user_4.id != item.id ? item.id : 0 ) : item.id;
			GameCore.instance.StartCoroutine(GameCore.instance.LoadC<EquipController>().Execute(unit, new int[]{-1, -1, -1, itemid}));
		} else if (item.masterItem.category == 8) {
			int itemid = unit.equip_user_5 != null ? (unit.equip_user_5.id != item.id ? item.id : 0 ) : item.id;
			GameCore.instance.StartCoroutine(GameCore.instance.LoadC<EquipController>().Execute(unit, new int[]{-1, -1, -1, -1, itemid}));
		}
	}

	/**
	 * Long Action
	 */
	public void ActionLong (object param) {
		UserItemModel item = null;
		// With no parameter, the row's own item is used, and the method returns quietly when none
		// is set. Otherwise the parameter is cast with "as", which yields null for anything that
		// is not a UserItemModel.
		if (param == null) {
			item = this.item;
			if (item == null) {
				return;
			}
		} else {
			item = param as UserItemModel;
		}
		GameCore.instance.StartCoroutine(GameCore.instance.LoadC<TownController>().ItemDetailConfirmFront(item));
	}
}

/*
 * Shows a unit's stats before and after equipping one shop item, with a button to buy and equip it
 * and a button to go back. Create calls Init, which stores the goods and unit and places the
 * unit's doll. UpdateUI then fills in the item details and seven stat rows. Each row compares the
 * unit's equipment bonus with no item against the bonus with the shop item in its slot, and shows
 * the resulting value in green for a gain or red for a loss. OK buys one item for the unit through
 * ShopExecute, and back requests ShopConfirm for the same goods.
 */
using UnityEngine;

public class ItemBuyConfirmForInfoAction : CommonWindowAction
{
	private MasterTownGoodsModel goods;
	private UserUnitModel unit;
	
	public static GameObject Create(int depth, MasterTownGoodsModel goods, UserUnitModel unit)
	{
		var window = GameView.CreatePanel("Town/ItemEquipConfirmInfo", GameCore.instance.Main, depth);
		var action = window.AddComponent<ItemBuyConfirmForInfoAction>();
		action.MainPanel.GetComponent<UIPanel>().depth = depth+1;
		action.Init(goods, unit);
		action.UpdateUI();
		action.PlayWindow();
		return window;
	}
	
	MasterTownModel shop { get { return MasterTownModel.GetSelectShop(); } }
	private MasterItemModel masterItem
	{
		get { return goods.masterItem; }
	}
	
	protected override string title
	{
		get { return "ユニット情報"; }
	}
	
	protected override string detail { get { return string.Empty; } }
	protected override string buttonTextOK { get { return "購入して装備"; } }
	protected override string buttonTextNG { get { return "戻る"; } }

	public void Init(MasterTownGoodsModel goods, UserUnitModel unit)
	{
		// The base Init runs before goods and unit are stored.
		Init();
		this.goods = goods;
		this.unit = unit;
		// A null unit passes -1 to the doll, which is placed at (-110, -77).
		var unitIndex = unit == null ? -1 : unit.id;
		ItemBuyDollAction.Create(Window, unitIndex, -110, -77);
	}

	public void UpdateUI()
	{
		UpdateItemDetail();
		// Each GetEquip call takes five slots. The item goes into the slot matching its category,
		// 4 to 8, and the others are null, while the first call passes all nulls as the baseline.
		// An item whose category is outside 4 to 8 fills no slot, so both calls get the same
		// arguments and the row shows no change.
		UpdateStatus(CustomGameObject.FindChild(Window, "Status/HpSt"), unit.fixedHp, unit.GetEquipHp(null, null, null, null, null), unit.GetEquipHp(masterItem.category == 4 ? masterItem : null, masterItem.category == 5 ? masterItem : null, masterItem.category == 6 ? masterItem : null, masterItem.category == 7 ? masterItem : null, masterItem.category == 8 ? masterItem : null));
		UpdateStatus(CustomGameObject.FindChild(Window, "Status/MpSt"), unit.fixedMp, unit.GetEquipMp(null, null, null, null, null), unit.GetEquipMp(masterItem.category == 4 ? masterItem : null, masterItem.category == 5 ? masterItem : null, masterItem.category == 6 ? masterItem : null, masterItem.category == 7 ? masterItem : null, masterItem.category == 8 ? masterItem : null));
		UpdateStatus(CustomGameObject.FindChild(Window, "Status/AtkSt"), unit.fixedAtk, unit.GetEquipAtk(null, null, null, null, null), unit.GetEquipAtk(masterItem.category == 4 ? masterItem : null, masterItem.category == 5 ? masterItem : null, masterItem.category == 6 ? masterItem : null, masterItem.category == 7 ? masterItem : null, masterItem.category == 8 ? masterItem : null));
		UpdateStatus(CustomGameObject.FindChild(Window, "Status/DefSt"), unit.fixedDef, unit.GetEquipDef(null, null, null, null, null), unit.GetEquipDef(masterItem.category == 4 ? masterItem : null, masterItem.category == 5 ? masterItem : null, masterItem.category == 6 ? masterItem : null, masterItem.category == 7 ? masterItem : null, masterItem.category == 8 ? masterItem : null));
		UpdateStatus(CustomGameObject.FindChild(Window, "Status/MatSt"), unit.fixedMat, unit.GetEquipMat(null, null, null, null, null), unit.GetEquipMat(masterItem.category == 4 ? masterItem : null, masterItem.category == 5 ? masterItem : null, masterItem.category == 6 ? masterItem : null, masterItem.category == 7 ? masterItem : null, masterItem.category == 8 ? masterItem : null));
		UpdateStatus(CustomGameObject.FindChild(Window, "Status/MdfSt"), unit.fixedMdf, unit.GetEquipMdf(null, null, null, null, null), unit.GetEquipMdf(masterItem.category == 4 ? masterItem : null, masterItem.category == 5 ? masterItem : null, masterItem.category == 6 ? masterItem : null, masterItem.category == 7 ? masterItem : null, masterItem.category == 8 ? masterItem : null));
		UpdateStatus(CustomGameObject.FindChild(Window, "Status/SpdSt"), unit.fixedSpd, unit.GetEquipSpd(null, null, null, null, null), unit.GetEquipSpd(masterItem.category == 4 ? masterItem : null, masterItem.category == 5 ? masterItem : null, masterItem.category == 6 ? masterItem : null, masterItem.category == 7 ? masterItem : null, masterItem.category == 8 ? masterItem : null));
	}
	/// <summary>
	/// unitValue is the shown current stat, and only the difference between the two equip values is
	/// added to it.
	/// </summary>
	private void UpdateStatus(GameObject obj, int unitValue, int beforeEquipValue, int afterEquipValue)
	{
		var diff = afterEquipValue - beforeEquipValue;
		CustomGameObject.FindChild(obj, "Before").GetComponent<UILabel>().text = unitValue + string.Empty;
		// st1 is shown only when the item changes the stat.
		CustomGameObject.FindChild(obj, "st1").SetActive(beforeEquipValue != afterEquipValue);
		if(diff == 0)
		{
			CustomGameObject.FindChild(obj, "After").GetComponent<UILabel>().text = "-";
		}
		else
		{
			// diff is never zero here, so the red branch always means a loss. Example: a current
			// value of 50 with bonuses of 10 before and 15 after gives diff 5 and a green 55,
			// while bonuses of 10 and 4 give a red 44.
			CustomGameObject.FindChild(obj, "After").GetComponent<UILabel>().text = (diff <= 0 ? "[FF0000]" : "[00FF00]") + (unitValue + diff) + "[-]";
		}
	}
	
	private void UpdateItemDetail()
	{
		CustomGameObject.FindChild(Window, "ItemInfo/Name").GetComponent<UILabel>().text = masterItem.name;
		masterItem.ChangeSprite(CustomGameObject.FindChild(Window, "ItemInfo/Icon").GetComponent<UISprite>());
		CustomGameObject.FindChild(Window, "ItemInfo/ItemDetail").GetComponent<UILabel>().text = masterItem.detail;
		CustomGameObject.FindChild(Window, "ItemInfo/StDetail/Detail").GetComponent<UILabel>().text = masterItem.longDisplayDetail;
		CustomGameObject.SetPositionX(CustomGameObject.FindChild(Window, "ItemInfo/Icon"), -CustomGameObject.FindChild(Window, "ItemInfo/Icon").GetComponent<UISprite>().width / 2 + -CustomGameObject.FindChild(Window, "ItemInfo/Name").GetComponent<UILabel>().width / 2);
	}

	public override void ActionOK()
	{
		// Quantity is fixed at 1, and the stored unit is passed so the purchase targets it.
		GameCore.instance.StartCoroutine(GameCore.instance.LoadC<TownController>().ShopExecute(goods, unit, 1));
		Destroy(gameObject);
	}
	public override void ActionNG()
	{
		// Back requests ShopConfirm for the same goods before this window is destroyed.
		GameCore.instance.StartCoroutine(GameCore.instance.LoadC<TownController>().ShopConfirm(goods));
		Destroy(gameObject);
	}
}

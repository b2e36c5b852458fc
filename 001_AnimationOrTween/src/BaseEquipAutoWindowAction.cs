/*
 * Picks and applies the strongest gear for one unit. Init(unit) stores the unit, then Init creates
 * default execute data and reads the selected party. UnitAllEquipChange goes through categories 4
 * to 7. For each it takes a favourite-locked item where one applies, or else the last item after
 * an ascending sort by the category's sort type. It then does the same for accessory category 8,
 * scored against the four chosen items, and runs EquipController.Execute with five ids, using -1
 * where nothing was chosen. Each chosen item is added to exceptionItemList, so the filter
 * delegates skip it in later picks.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class BaseEquipAutoWindowAction : CommonWindowAction {

	protected UserPartyModel party;
	protected UserUnitModel unit;

	protected EuquipAutoExecuteData equipAutoExeData;

	/// <summary>
	/// In the shown code this list is only added to, never cleared, so picks from an earlier run
	/// stay excluded for this window.
	/// </summary>
	protected List<UserItemModel> exceptionItemList = new List<UserItemModel>();

	/// <summary>
	/// Sort-type codes. Every sort is ascending, so callers take the last element as the best.
	/// </summary>
	public class EquipAutoSortType {
		public const int typeValue1 = 0;
		public const int typeValue2 = 1;
		public const int typeAll = 2;
		public const int typeUnit = 3;
		public const int typeNone = 4;
		public const int typeAcs = 5;
		public const int typeAcsAll = 6;

		public static List<UserItemModel> ItemListSort(BaseEquipAutoWindowAction act , List<UserItemModel> list, int sortType){
			if(list.Count <= 0){
				return list;
			}
			// typeUnit becomes value for a physical unit and value2 otherwise.
			if(sortType == typeUnit) {//JOB依存
				if(act.IsUnitPhysical()) {
					sortType = typeValue1;
				} else {
					sortType = typeValue2;
				}
			}
			switch(sortType) {
			case typeValue1:
				list.Sort((UserItemModel x, UserItemModel y) => { return x.masterItem.value - y.masterItem.value;});
				break;
			case typeValue2:
				list.Sort((UserItemModel x, UserItemModel y) => { return x.masterItem.value2 - y.masterItem.value2;});
				break;
			case typeAll:
				list.Sort((UserItemModel x, UserItemModel y) => { return (x.masterItem.value + x.masterItem.value2) - (y.masterItem.value + y.masterItem.value2); });
				break;
			// An emptied list makes the caller find no item and send -1 for that slot.
			case typeNone:
				list.Clear();
				break;
			// Accessory codes leave the list unsorted here, so a caller would get the last item in
			// its original order.
			case typeAcs://例外
				break;
			case typeAcsAll://例外
				break; 
			}
			return list;
		}

		public static List<UserItemModel> AccesaryItemListSort(BaseEquipAutoWindowAction act, List<UserItemModel> list, int sortType, MasterItemModel[] equipItems){
			if(list.Count <= 0){
				return list;
			}
			// typeAcs keeps only items that raise attack, or carry the attack-rate passive effect,
			// for physical units, and magic for others. It then ranks them by the unit's resulting
			// stat with the four chosen items plus the candidate.
			if(sortType == typeAcs) {
				if(act.IsUnitPhysical()) {
					list = list.FindAll(x => x.masterItem.addAtk > 0 || x.masterItem.GetAddEffectValues(GameValue.effectPassiveAtkRate, 0) > 0);
				}else {
					list = list.FindAll(x => x.masterItem.addMat > 0 || x.masterItem.GetAddEffectValues(GameValue.effectPassiveMatRate, 0) > 0);
				}
				if(list.Count > 0) {
					if(act.IsUnitPhysical()) {
						list.Sort((UserItemModel x, UserItemModel y) => { return (act.unit.GetEquipAtk(equipItems[0], equipItems[1], equipItems[2], equipItems[3], x.masterItem)) - (act.unit.GetEquipAtk(equipItems[0], equipItems[1], equipItems[2], equipItems[3], y.masterItem));});
					}else {
						list.Sort((UserItemModel x, UserItemModel y) => { return (act.unit.GetEquipMat(equipItems[0], equipItems[1], equipItems[2], equipItems[3], x.masterItem)) - (act.unit.GetEquipMat(equipItems[0], equipItems[1], equipItems[2], equipItems[3], y.masterItem));});
					}
				}
			}else if(sortType == typeAcsAll) {
				// typeAcsAll does not filter. It ranks by the unit's overall value with each
				// candidate.
				list.Sort((UserItemModel x, UserItemModel y) => { return (act.unit.GetEquipAll(equipItems[0], equipItems[1], equipItems[2], equipItems[3], x.masterItem)) - (act.unit.GetEquipAll(equipItems[0], equipItems[1], equipItems[2], equipItems[3], y.masterItem));});
			}else if(sortType == typeNone) {
				list.Clear();
			}
			return list;

		}
	}

	public class EuquipAutoExecuteData {
		public bool isTargetAll = false;
		public bool isAccesaryChange = false;
		/// <summary>
		/// The defaults map to typeUnit for the weapon, typeAll for defence and typeNone for
		/// accessories, so by default no accessory is chosen by sorting.
		/// </summary>
		public int	atkType = 3;
		public int defType = 2;
		public int acsType = 4;

		public int[] GetItemSortType(BaseEquipAutoWindowAction act) {
			// Index 0 uses atkType, indices 1 to 3 use defType, and index 4 uses acsType, matching
			// slot order.
			int[] result = new int[] {atkType, defType, defType, defType, acsType};
			return result;
		}
	}

	protected override string title { get { return "最強装備"; } }
	protected override string buttonTextOK { get { return "装備変更"; } }
	protected override string buttonTextNG { get { return "閉じる"; } }
	protected override string detail { get { return "装備を変更しますか？"; } }

	public override void Init(){
		base.Init();
		equipAutoExeData = new EuquipAutoExecuteData();
		party = UserPartyModel.GetNowSelect();
	}

	public void Init(UserUnitModel unit){
		// The unit must be set before Init, because the filters and IsUnitPhysical read it.
		this.unit = unit;
		Init();
	}

	protected List<UserItemModel> GetValidEquipItemList(int type, bool isAll = false){
		if(isAll) {
			// isAll uses the filter that ignores other units' favourite locks.
			return unit.GetValidEquipUserItem(type).FindAll(delegateFindEquipItemAll);
		}else {
			return unit.GetValidEquipUserItem(type).FindAll(delegateFindEquipItem);
		}
	}

	protected UserItemModel GetBestEquipItem(int type, bool physical, bool isAll = false)
	{
		// Categories 5 and 6 always give null, so in UnitAllEquipChange the slots at indices 1 and
		// 2 stay -1.
		if(type == 6 || type == 5) { // 盾と装飾品は除外
			return null;
		}
		List<UserItemModel> list = GetValidEquipItemList(type, isAll);
		if(list.Count > 0){
			if(physical){
				list.Sort((UserItemModel x, UserItemModel y) => { return (x.masterItem.value) - (y.masterItem.value);});
			}else{
				list.Sort((UserItemModel x, UserItemModel y) => { return (x.masterItem.value2) - (y.masterItem.value2);});
			}
			// After the ascending sort, the last element has the highest value.
			return list[list.Count - 1];
		}
		return null;
	}

	protected UserItemModel GetBestEquipItem(int type, int sortType, bool isAll = false)
	{
		if(type == 6 || type == 5) { // 盾と装飾品は除外
			return null;
		}

		List<UserItemModel> list = GetValidEquipItemList(type, isAll);
		if(list.Count > 0){
			list = EquipAutoSortType.ItemListSort(this, list, sortType);
			if(list.Count > 0) {
				return list[list.Count - 1];
			}
		}
		return null;
	}


	protected UserItemModel GetBestEquipItemAccesary(int type, int sortType, MasterItemModel[] equipItems, bool isAll = false) {
		if(type == 6 || type == 5) { // 盾は除外
			return null;
		}
		
		List<UserItemModel> list = GetValidEquipItemList(type, isAll);
		if(list.Count > 0){
			list = EquipAutoSortType.AccesaryItemListSort(this, list, sortType, equipItems);
			if(list.Count > 0) {
				return list[list.Count - 1];
			}
		}
		return null;
	}

	public void UnitEquipChange(UserUnitModel equipUnit, int category, bool physical){
		// The method returns early only when the unit is null and the category is below 4.
		if(equipUnit == null && category < 4) {
			return;
		}

		UserItemModel item = GetBestEquipItem(category, physical);
		int itemId = item != null ? item.id : -1;
		int[] itemIds = {-1, -1, -1, -1, -1};
		// The category must be 4 to 8. For example, 7 maps to index 3, and the other slots are
		// sent as -1.
		int changeIndex = category - 4;
		itemIds[changeIndex] = itemId;
		GameCore.instance.StartCoroutine(GameCore.instance.LoadC<EquipController>().Execute(equipUnit, itemIds));
	}

	public IEnumerator UnitAllEquipChange(UserUnitModel equipUnit, EuquipAutoExecuteData data){
		if(equipUnit == null) {
			yield break;
		}
		MasterItemModel[] equipItems = new MasterItemModel[4];
		int[] equipIds = new int[] {-1, -1, -1, -1};
		int[] sortTypes = data.GetItemSortType(this);
		for(int i = 0; i < 4; i++) {
			int category = i + 4;
			UserItemModel item = null;
			if(data.isTargetAll == false) {
				// The favourite check reads the window's unit field, while equipUnit is the unit
				// sent to the controller.
				item = CheckEnableEquipChange(unit, category);
			}
			if(item == null) {
				item = GetBestEquipItem(category, sortTypes[i], data.isTargetAll);
			}
			if(item != null){
				equipIds[i] = item.id;
				equipItems[i] = item.masterItem;
				// Adding the item to the exception list stops the same item from being picked
				// again for the accessory slot.
				exceptionItemList.Add(item);
			}
		}
		int equip_5 = -1;
		UserItemModel accesary = null;
		if(data.isTargetAll == false) {
			accesary = CheckEnableEquipChange(unit, 8);
		}
		if(accesary == null) {
			accesary = GetBestEquipItemAccesary(8, sortTypes[4], equipItems, data.isTargetAll);
		}
		if(accesary != null){
			equip_5 = accesary.id;
			exceptionItemList.Add(accesary);
		}

		List<UserItemModel> items = unit.GetValidEquipUserItem(8).FindAll(delegateFindEquipItem);
		items = EquipAutoSortType.AccesaryItemListSort(this, items, data.acsType, equipItems);

		// Yielding the started coroutine makes this method wait until the equip request finishes.
		yield return GameCore.instance.StartCoroutine(GameCore.instance.LoadC<EquipController>().Execute(equipUnit, new int[]{equipIds[0], equipIds[1], equipIds[2], equipIds[3], equip_5}));
	}
	
	public IEnumerator UnitAllEquipChange(UserUnitModel equipUnit, bool physical){
		if(physical) {
			// Physical units use typeUnit for the weapon and typeAll for defence. Others use
			// typeValue2 for both.
			equipAutoExeData.atkType = 3;
			equipAutoExeData.defType = 2;
		}else {
			equipAutoExeData.atkType = 1;
			equipAutoExeData.defType = 1;
		}
		// Unity runs a yielded IEnumerator as a nested coroutine and waits for it to finish.
		yield return UnitAllEquipChange(equipUnit, equipAutoExeData);
	}
	//許可装備
	//お気に入り装備
	protected bool delegateFindEquipItem(UserItemModel x) {
		// An item passes if no unit wears it, if its wearer does not lock favourites, or if this
		// unit wears it. It must also be equippable for the unit's element and not be in
		// exceptionItemList.
		bool checkUser = true;
		if(x.userUnit != null) {
			checkUser = !x.userUnit.isFavoriteEquip;
		}
		if(checkUser || x.userUnitId == unit.id) {
			if(x.masterItem.isEnableEquip(unit.element)) {
				UserItemModel item = exceptionItemList.Find(y => y.id == x.id);
				if(item == null) {
					return true;
				}
			}
		}
		return false;
	}

	protected bool delegateFindEquipItemAll(UserItemModel x) {
		if(x.masterItem.isEnableEquip(unit.element)) {
			UserItemModel item = exceptionItemList.Find(y => y.id == x.id);
			if(item == null) {
				return true;
			}
		}
		return false;
	}
	protected bool IsUnitPhysical() {
		if(unit == null) {
			return false;
		}
		// A tie between atk and mat counts as not physical.
		if(unit.atk > unit.mat) {//JOB依存
			return true;
		}
		return false;
	}

	protected UserItemModel CheckEnableEquipChange(UserUnitModel equipUnit, int category) {
		// A current item is returned only when favoriteEquip is above zero and the category is 4,
		// 7 or 8. It may still be null if that slot is empty.
		if(equipUnit.favoriteEquip > 0) {
			if(category == 4) {
				return equipUnit.equip_user_1;
			}else if(category == 7) {
				return equipUnit.equip_user_4;
			}else if(category == 8) {
				return equipUnit.equip_user_5;
			}
		}
		return null;
	}
	public override void ActionOK(){
		Destroy(this.gameObject);
	}
	public override void ActionNG(){
		Destroy(this.gameObject);
	}
}

/*
 * Shows one member's three equipment slots as icon buttons, filled either from a UserUnitModel
 * with user items or from a GameUnitModel with master items. A null unit hides the whole object.
 * Tapping a slot opens the item detail confirmation through TownController.
 */
using UnityEngine;
using System;

public class UnitPartyEquip : MonoBehaviour
{
	
	public GameObject equipButtonsWep;
	public GameObject equipButtonsDef;
	public GameObject equipButtonsAcc;
	
	// Use this for initialization
	void Start()
	{
		//アイコン
		if(equipButtonsWep == null){
			// Slots not assigned in the inspector are found by child name.
			equipButtonsWep = CustomGameObject.FindChild(gameObject,"Equip01");
		}
		if(equipButtonsDef == null){
			equipButtonsDef = CustomGameObject.FindChild(gameObject,"Equip02");
		}
		if(equipButtonsAcc == null){
			equipButtonsAcc = CustomGameObject.FindChild(gameObject,"Equip03");
		}
	}
	
	public void UpdateEquip(UserUnitModel userUnit){
		if(userUnit == null){
			gameObject.SetActive(false);
			return;
		}
		gameObject.SetActive(true);
		ButtonSetting(userUnit.equip_user_1,equipButtonsWep,12);
		ButtonSetting(userUnit.equip_user_4,equipButtonsDef,19);
		ButtonSetting(userUnit.equip_user_5,equipButtonsAcc,20);
	}
	
	public void UpdateEquip(GameUnitModel userUnit){
		if(userUnit == null){
			gameObject.SetActive(false);
			return;
		}
		gameObject.SetActive(true);
		ButtonSetting(userUnit.equip_1,equipButtonsWep,12);
		ButtonSetting(userUnit.equip_4,equipButtonsDef,19);
		ButtonSetting(userUnit.equip_5,equipButtonsAcc,20);
	}
	
	/// <summary>
	/// Overloads by item type: user items use ItemPageButtonAction and master items use
	/// ItemPageEquipButtonAction, each obtained through AddComponentSafe. The tap handler is
	/// rebound with the current item on every update.
	/// </summary>
	private void ButtonSetting(UserItemModel item,GameObject obj,int iconNum = 12){
		ItemPageButtonAction but = CustomGameObject.AddComponentSafe<ItemPageButtonAction>(obj);
		but.UpdateUIParty(item,iconNum);
		GameView.UpdateButtonAction(obj,new GameCore.CallbackAndParam(Action),item);
	}
	
	private void ButtonSetting(MasterItemModel item,GameObject obj,int iconNum = 12){
		ItemPageEquipButtonAction but = CustomGameObject.AddComponentSafe<ItemPageEquipButtonAction>(obj);
		but.UpdateUIParty(item,iconNum);
		GameView.UpdateButtonAction(obj,new GameCore.CallbackAndParam(ActionItem),item);
	}

	//Action
	
	public void Action(object param){
		// A null item, as for an empty slot, opens nothing.
		if(param == null){return;}
		UserItemModel item = param as UserItemModel;
		
		GameCore.instance.StartCoroutine(
			GameCore.instance.LoadC<TownController>().ItemDetailConfirm(item));
	}
	
	public void ActionItem(object param){
		if(param == null){return;}
		MasterItemModel item = param as MasterItemModel;
		
		GameCore.instance.StartCoroutine(
			GameCore.instance.LoadC<TownController>().ItemDetailConfirm(item));
	}

}

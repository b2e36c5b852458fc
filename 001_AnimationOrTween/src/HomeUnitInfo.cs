/*
 * Fills a unit-info panel for one slot of the currently selected party. UpdateUnitInfo looks the
 * slot up and hides the panel when there is no party or no member there. Otherwise it writes the
 * member's name, rank, element, level, bonus, power-up count and equipment. The EquipButton is
 * rebound on each call with the member as its parameter. ActionEquip later receives that member
 * back and opens the equipment screen for it through an EquipController coroutine.
 */
using UnityEngine;

public class HomeUnitInfo : MonoBehaviour {

	public void UpdateUnitInfo(int unitp) {

		GameObject viewObj = this.gameObject;

        UserUnitModel member;
        // A missing party selection and an empty slot both end in member == null, handled by the
        // single check below.
        if (UserPartyModel.GetNowSelect() == null){
            member = null;
        }
        else{
            member = UserPartyModel.GetNowSelect().GetMemeber(unitp);
        }


		if( member == null) {
			viewObj.SetActive(false);
			return;
		}
		

		viewObj.SetActive(true);
		
		CustomGameObject.FindChild(viewObj, "Name").GetComponent<UILabel>().text
			= member.masterUnit.name;
		
		CustomGameObject.FindChild(viewObj, "Rank").GetComponent<UISprite>().spriteName
			= member.rankSpriteName();
		
		CustomGameObject.FindChild(viewObj, "Element").GetComponent<UISprite>().spriteName
			= member.elementSpriteName();
		
		CustomGameObject.FindChild(viewObj, "Lv").GetComponent<UILabel>().text
			= "Lv." + member.lv;
		
		// A totalAdd of 0 or below gives an empty label; 5 gives "[00FF00]+5[-]", a green "+5" in
		// NGUI colour markup.
		CustomGameObject.FindChild(viewObj, "Plus").GetComponent<UILabel>().text
			= member.totalAdd <= 0 ? "" : "[00FF00]+" + member.totalAdd + "[-]";

        //覚醒オーブを表示
        if (member.powerUpCount > 0)
        {
            // The powerUp badge shows only for a positive count, which becomes its label;
            // otherwise it is hidden so an earlier member's count does not stay visible.
            CustomGameObject.FindChild(viewObj, "powerUp").SetActive(true);
            CustomGameObject.FindChild(viewObj, "powerUp/Label").GetComponent<UILabel>().text
                = System.Convert.ToString(member.powerUpCount);
        }
        else
        {
            CustomGameObject.FindChild(viewObj, "powerUp").SetActive(false);
        }

        //ユニット装備表示
        GameObject mainEquipView = CustomGameObject.FindChild(this.gameObject, "Equip");
        // The Equip child is optional; when present, an EquipInfoFromUnitAction on it is given the
        // member to draw.
        if (mainEquipView != null) {
            var action = CustomGameObject.AddComponentSafe<EquipInfoFromUnitAction>(mainEquipView);
            action.UpdateUI(member);
        }
		// The member passed here is the param that ActionEquip receives on tap.
		GameView.UpdateButtonAction(CustomGameObject.FindChild(viewObj, "EquipButton"), new GameCore.CallbackAndParam(ActionEquip), member, (int)GameCore.SEType.ENTER);
    }

	void ActionEquip(object param) {

		// param is cast with as, so anything other than a UserUnitModel reaches Unit as null.
		GameCore.instance.StartCoroutine(GameCore.instance.LoadC<EquipController>().Unit(param as UserUnitModel));
	}
}

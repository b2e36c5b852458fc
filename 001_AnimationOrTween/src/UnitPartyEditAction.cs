/*
 * Party view for editing: tapping a different slot makes it GameValue.selectValue, tapping the
 * selected filled slot asks to remove its unit, and the view refreshes either way.
 */
using UnityEngine;

public class UnitPartyEditAction : UnitPartyAction
{
	public override void ActionPartySelect(object param){
		int tmpValue = int.Parse(param.ToString());
		
		if(tmpValue == GameValue.selectValue){
			UserUnitModel user = (UserPartyModel.GetNowSelect() == null) ? null : UserPartyModel.GetNowSelect().GetMemeber(tmpValue);
			if(user != null){
				GameCore.instance.StartCoroutine(GameCore.instance.LoadC<PartyController>().RemoveConfirm(user));
			}
		}else{
			GameValue.selectValue = int.Parse(param.ToString());
		}
		UpdateParty();
	}
}

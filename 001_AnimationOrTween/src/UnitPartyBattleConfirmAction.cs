/*
 * Party view for battle confirmation: tapping a filled slot opens that unit's detail, and tapping
 * an empty slot does nothing.
 */
using UnityEngine;

public class UnitPartyBattleConfirmAction : UnitPartyAction
{
	public override void ActionPartySelect(object param){
		UserUnitModel user = (UserPartyModel.GetNowSelect() == null) ? null : UserPartyModel.GetNowSelect().GetMemeber((int)param);
		if(user == null){
		}else{
			GameCore.instance.StartCoroutine(GameCore.instance.LoadC<UnitController>().Detail(user));
		}
	}
}

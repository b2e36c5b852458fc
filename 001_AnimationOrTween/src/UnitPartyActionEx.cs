/*
 * Extends the party view with status, equipment and skill tabs, taking slot positions and
 * per-member views from inspector arrays. Create and CreateDugeon instantiate the same prefab,
 * enable the component and subscribe CallBackUpdateEquipChange to
 * UserUnitModel.callbackEquipChange, and OnDestroy removes that subscription. Start builds the
 * skill views, selects the status tab and refreshes the party and the tabs. A party switch or an
 * equipment change refreshes the tabs again. The per-member arrays are read at i - 1 for members 1
 * to MaxMember, so any non-empty array needs at least MaxMember entries.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class UnitPartyActionEx : UnitPartyAction
{
	
	/// <summary>
	/// Indexed by slot number minus one; a null entry skips that slot.
	/// </summary>
	public GameObject[] unitDollPos;
	
	private System.Action<int> callbackTabChange;
	
	public UnitPartyStatus[] statusUnitObjs;
	public UnitPartyEquip[] equipUnits;
	public GameObject[] skillUnits;
	public GameObject skillPrefab;
	
	/// <summary>
	/// Built by InitSkillTab in the order of skillUnits; stays null when no prefab or no parents
	/// are set.
	/// </summary>
	protected UnitPartySkill[] skillActs;
	
	~UnitPartyActionEx(){
		UserUnitModel.callbackEquipChange.RemoveListener(CallBackUpdateEquipChange);
	}
	
	protected virtual void OnDestroy(){
		UserUnitModel.callbackEquipChange.RemoveListener(CallBackUpdateEquipChange);
	}
	
	public static UnitPartyActionEx Create(GameObject parent){
		GameObject obj = GameView.CreateParts("Unit/UnitStatus", parent);
		obj.name = "UnitStatus";
		UnitPartyActionEx comp = obj.GetComponent<UnitPartyActionEx>();
		comp.enabled = true;
		UserUnitModel.callbackEquipChange.AddListener(comp.CallBackUpdateEquipChange);
		return comp;
	}
	
	/// <summary>
	/// This variant hides the edit button, makes taps on empty slots do nothing, lets flicks work
	/// while other windows are open, and moves EquipButton1 to x 0.
	/// </summary>
	public static UnitPartyActionEx CreateDugeon(GameObject parent){
		GameObject obj = GameView.CreateParts("Unit/UnitStatus", parent);
		obj.name = "UnitStatus";
		UnitPartyActionEx comp = obj.GetComponent<UnitPartyActionEx>();
		comp.enabled = true;
		comp.SetActivePartyEdit(false);
		comp.enableEdit = false;
		comp.checkWinddowsNum = false;
		
		GameObject buttonEquip = CustomGameObject.FindChild( obj , "EquipButton1");
		if(buttonEquip != null){
			CustomGameObject.SetPositionX(buttonEquip,0);
		}

		UserUnitModel.callbackEquipChange.AddListener(comp.CallBackUpdateEquipChange);
		return comp;
	}
	
	/// <summary>
	/// The skill views must exist before UpdateTabAll reaches UpdateSkillTab. The flick band is
	/// narrowed to 0.15..0.55 here, replacing whatever the fields held.
	/// </summary>
	protected override void Start(){
		InitSkillTab();
		UpdateTab(1);
		
		UpdateParty();
		UpdateTabAll();
		
		flickActionAreaUp = 0.15f;
		flickActionAreaDown = 0.55f;
	}
	
	public void UpdateTabAll(){
		StartCoroutine(CorutineTabAll());
	}
	
	/// <summary>
	/// Yields one frame between tabs, so the three refreshes land on three successive frames.
	/// </summary>
	IEnumerator CorutineTabAll(){
		UpdateStatusTab();
		yield return null;
		UpdateEquipTab();
		yield return null;
		UpdateSkillTab();
	}
	
	/// <summary>
	/// The base switch runs first so the tabs read the newly selected party.
	/// </summary>
	public override void ActionParty(object param){
		base.ActionParty(param);
		UpdateTabAll();
	}
	
	public void SetActivePartyEdit(bool active){
		GameObject obj = CustomGameObject.FindChild(gameObject,"EditButton1");
		if(obj != null){
			obj.SetActive(active);
		}
	}
	
	/// <summary>
	/// Brings the equipment tab to the front before refreshing.
	/// </summary>
	public void CallBackUpdateEquipChange(){
		UpdateTab(2);
		UpdateTabAll();
	}
	
	protected override void UpdatePartyUnit(){
		int max = UserPartyModel.MaxMember;
		for(int i = 1 ; i <= max ; i++){
			UserUnitModel user = (UserPartyModel.GetNowSelect() == null) ? null : UserPartyModel.GetNowSelect().GetMemeber(i);
			int id = (user == null) ? -1 : user.id;
			GameObject dollPos = unitDollPos[i - 1];
			if(dollPos == null){continue;}
			GameObject unit = CustomGameObject.FindChild(dollPos,"Unit" + i);
			if(unit == null){
				unit = PartyDollAction.Create(dollPos, id, 0, 0);
				unit.name = "Unit" + i;
				PartyDollAction act = unit.GetComponent<PartyDollAction>();
				if(act != null){
					GameView.UpdateButtonAction(act.buttonObject,new GameCore.CallbackAndParam(ActionPartySelect),i);
				}
			}else{
				unit.GetComponent<PartyDollAction>().Load(id);
			}
			unit.GetComponent<PartyDollAction>().ActiveSelect(GameValue.selectValue == i);
		}
	}
	
	protected GameObject TabButton1 {
		get {return CustomGameObject.FindChild(Party,"Tab/Button1");}
	}
	protected GameObject TabButton2 {
		get {return CustomGameObject.FindChild(Party,"Tab/Button2");}
	}
	protected GameObject TabButton3 {
		get {return CustomGameObject.FindChild(Party,"Tab/Button3");}
	}
	protected GameObject TabStatus {
		get {return CustomGameObject.FindChild(Party,"Tab01States");}
	}
	protected GameObject TabEquip {
		get {return CustomGameObject.FindChild(Party,"Tab02Equip");}
	}
	protected GameObject TabSkill {
		get {return CustomGameObject.FindChild(Party,"Tab03SkillPos");}
	}
	
	/// <summary>
	/// Each call sets the button sprites, rebinds all three buttons and shows only the chosen
	/// content: 1 is status, 2 is equipment and 3 is skill.
	/// </summary>
	protected void UpdateTab(int tabType){
		GameView.UpdateAllSprite(TabButton1,(tabType == 1) ? "btn_01_on" : "btn_01_off");
		GameView.UpdateAllSprite(TabButton2,(tabType == 2) ? "btn_01_on" : "btn_01_off");
		GameView.UpdateAllSprite(TabButton3,(tabType == 3) ? "btn_01_on" : "btn_01_off");
		GameView.UpdateButtonAction(TabButton1,new GameCore.CallbackAndParam(TabAction),1);
		GameView.UpdateButtonAction(TabButton2,new GameCore.CallbackAndParam(TabAction),2);
		GameView.UpdateButtonAction(TabButton3,new GameCore.CallbackAndParam(TabAction),3);
		
		TabStatus.SetActive(tabType == 1);
		TabEquip.SetActive(tabType == 2);
		TabSkill.SetActive(tabType == 3);
	}
	
	private void TabAction(object param){
		int num = (int)param;
		UpdateTab(num);
		if(callbackTabChange != null){
			callbackTabChange(num);
		}
	}
	
	/// <summary>
	/// The leader skill is refreshed only when leaderSkill is already set, since nothing here looks
	/// it up. An empty status array skips the members.
	/// </summary>
	protected virtual void UpdateStatusTab(){
		
		if(leaderSkill != null){
			UserUnitModel user = (UserPartyModel.GetNowSelect() == null) ? null : UserPartyModel.GetNowSelect().GetMemeber(1);
			MasterSkillModel skill = null;
			if(user != null){
				skill = user.leaderSkill;
			}
			leaderSkill.UpdateLeaderSkill(skill);
		}
		
		int unitMax = statusUnitObjs.Length; if(unitMax <= 0){return;}
		
		int max = UserPartyModel.MaxMember;
		for(int i = 1 ; i <= max ; i++){
			UserUnitModel user = (UserPartyModel.GetNowSelect() == null) ? null : UserPartyModel.GetNowSelect().GetMemeber(i);
			if(statusUnitObjs[i - 1] != null){
				statusUnitObjs[i - 1].SetStatus(user);
			}
		}
	}
	
	/// <summary>
	/// A null member still reaches UpdateEquip, which hides that view.
	/// </summary>
	protected virtual void UpdateEquipTab(){
		int unitMax = equipUnits.Length; if(unitMax <= 0){return;}
		
		int max = UserPartyModel.MaxMember;
		for(int i = 1 ; i <= max ; i++){
			UserUnitModel user = (UserPartyModel.GetNowSelect() == null) ? null : UserPartyModel.GetNowSelect().GetMemeber(i);
			if(equipUnits[i - 1] != null){
				equipUnits[i - 1].UpdateEquip(user);
			}
		}
	}
	
	/// <summary>
	/// Copies skillPrefab under each parent in skillUnits and gets a UnitPartySkill on each copy
	/// through AddComponentSafe.
	/// </summary>
	protected void InitSkillTab(){
		if(skillPrefab == null){return;}
		int skillMax = skillUnits.Length; if(skillMax <= 0){return;}
		skillActs = new UnitPartySkill[skillMax];
		
		int count = 0;
		foreach(GameObject parent in skillUnits){
			GameObject go = GameView.Copy(skillPrefab,parent);
			skillActs[count] = CustomGameObject.AddComponentSafe<UnitPartySkill>(go);
			count++;
		}
	}
	
	/// <summary>
	/// Returns early when InitSkillTab did not build skillActs.
	/// </summary>
	protected virtual void UpdateSkillTab(){
		if(skillActs == null){return;}
		int skillMax = skillActs.Length; if(skillMax <= 0){return;}
		
		int max = UserPartyModel.MaxMember;
		for(int i = 1 ; i <= max ; i++){
			UserUnitModel user = (UserPartyModel.GetNowSelect() == null) ? null : UserPartyModel.GetNowSelect().GetMemeber(i);
			if(skillActs[i - 1] != null){
				skillActs[i - 1].UpdateSkill(user);
			}
		}
	}
}

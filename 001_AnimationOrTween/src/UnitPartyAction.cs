/*
 * Shows the selected party's members in slots UnitPos/UnitDoll1 up to MaxMember, along with the
 * party number, the party total and the leader skill of member 1. UpdateParty is the full refresh
 * and runs on Start and after each switch. ActionParty shifts GameValue.selectParty by the arrow
 * or flick step, refreshes, and then calls callbackPartyChange. Tapping a slot opens the party
 * editor for an empty slot and unit detail for a filled one.
 */
using UnityEngine;
using System;

public class UnitPartyAction : MonoBehaviour
{
	public UnitLeaderSkillLabelAction leaderSkill;
	public System.Action callbackPartyChange;
	
	/// <summary>
	/// When false, flicks still switch party while other main children are open.
	/// </summary>
	public bool checkWinddowsNum = true;
	
	/// <summary>
	/// When false, tapping an empty slot does nothing.
	/// </summary>
	protected bool enableEdit = true;
	
	/// <summary>
	/// Vertical band for flicks, passed to ClickManager.isHeightArea through getters that
	/// subclasses may override.
	/// </summary>
	public float flickActionAreaUp = 0.1f;
	public float flickActionAreaDown = 0.68f;
	
	protected virtual GameObject Party {
		get {return gameObject;}
	}
	
	protected virtual UILabel LeaderSkillLabel {
		get {
			return CustomGameObject.FindComponent<UILabel>(gameObject,"ReaderSkill/Text");
		}
	}
	
	protected UILabel CountSelectLabel {
		get {
			return CustomGameObject.FindComponent<UILabel>(gameObject,"Count/Select");
		}
	}
	
	protected UILabel CountValueLabel {
		get {
			return CustomGameObject.FindComponent<UILabel>(gameObject,"Count/Value");
		}
	}
	
	protected GameObject ArrowRObj {
		get {
			return CustomGameObject.FindChild(Party,"ArrowR");
		}
	}
	
	protected GameObject ArrowLObj {
		get {
			return CustomGameObject.FindChild(Party,"ArrowL");
		}
	}
	
	protected virtual void Start(){
		
		UpdateParty();
		
	}
	
	public virtual void Update()
	{
		FlickAction();
	}
	
	public virtual void UpdateParty(){
		
		UpdatePartyUnit();
		
		CountSelectLabel.text = GameValue.selectParty.ToString();
		CountValueLabel.text = UserPartyModel.MaxParty.ToString();
		
		GameView.UpdateButtonAction(ArrowRObj,new GameCore.CallbackAndParam(ActionParty),1);
		GameView.UpdateButtonAction(ArrowLObj,new GameCore.CallbackAndParam(ActionParty),-1);
		
		UpdateLeaderSkill();
		
	}
	
	/// <summary>
	/// Each slot's doll, named Unit plus the slot number, is created once and reused afterwards.
	/// Its button is bound only at creation because the slot number never changes. An empty slot
	/// loads id -1, and the slot equal to GameValue.selectValue is highlighted.
	/// </summary>
	protected virtual void UpdatePartyUnit(){
		int max = UserPartyModel.MaxMember;
		UserPartyModel nowParty = UserPartyModel.GetNowSelect();
		for(int i = 1 ; i <= max ; i++){
			UserUnitModel user = nowParty == null ? null : nowParty.GetMemeber(i);
			int id = (user == null) ? -1 : user.id;
			GameObject dollPos = CustomGameObject.FindChild(Party,"UnitPos/UnitDoll" + i);
			GameObject unit = CustomGameObject.FindChild(dollPos,"Unit" + i);
			if(unit == null){
				unit = PartyDollAction.Create(dollPos,id,0,0);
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
	
	/// <summary>
	/// The label component is looked up once if it is not assigned. A missing party or an empty
	/// first slot passes a null skill.
	/// </summary>
	protected void UpdateLeaderSkill(){
		if(leaderSkill == null){
			leaderSkill = CustomGameObject.FindComponent<UnitLeaderSkillLabelAction>(gameObject,"ReaderSkill");
		}
		
		if(leaderSkill != null){
			UserUnitModel user = (UserPartyModel.GetNowSelect() == null) ? null : UserPartyModel.GetNowSelect().GetMemeber(1);
			MasterSkillModel skill = null;
			if(user != null){
				skill = user.leaderSkill;
			}
			leaderSkill.UpdateLeaderSkill(skill);
		}
	}
	
	/// <summary>
	/// param is +1 from the right arrow or a left flick, and -1 from the left arrow or a right
	/// flick.
	/// </summary>
	public virtual void ActionParty(object param){
		int num = (int)param;
		GameValue.selectParty += num;
		UpdateParty();
		if(callbackPartyChange != null){
			callbackPartyChange();
		}
	}
	
	/// <summary>
	/// An empty slot opens party edit only when enableEdit is set; a filled slot opens that unit's
	/// detail.
	/// </summary>
	public virtual void ActionPartySelect(object param){
		UserUnitModel user = (UserPartyModel.GetNowSelect() == null) ? null : UserPartyModel.GetNowSelect().GetMemeber((int)param);
		if(user == null){
			if(enableEdit){
				GameCore.instance.StartCoroutine(GameCore.instance.LoadC<PartyController>().Edit());
			}
		}else{
			GameCore.instance.StartCoroutine(GameCore.instance.LoadC<UnitController>().Detail(user));
		}
	}

	protected virtual float GetFlickActionAreaUp(){
		
		return flickActionAreaUp;
	}
	
	protected virtual float GetFlickActionAreaDown(){
		return flickActionAreaDown;
	}

	/// <summary>
	/// Skipped while the pointer is pressed or when either height check fails.
	/// </summary>
	private void FlickAction(){
		if(checkWinddowsNum && GameCore.instance.GetMainChildCount() >= 2){return;}
		
		if(ClickManager.Instance.isPress){return;}
		
		if(ClickManager.Instance.isHeightArea(GetFlickActionAreaDown()) 
		 && ClickManager.Instance.isHeightArea(GetFlickActionAreaUp(),true) ){
			if( ClickManager.Instance.isFlickForRight ){
				ActionParty(-1);
			}else if( ClickManager.Instance.isFlickForLeft ){
				ActionParty(1);
			}else if( ClickManager.Instance.isRelease ){
			}
		}
	}

}

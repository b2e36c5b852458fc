/*
 * Runs the party edit page of the unit list. Create replaces any earlier page, sets the edited
 * slot to 1 and draws the page, and each unit cell is a PartyEditDollAction built or reloaded
 * through CreateData and LoadData. Choosing a unit starts CorPartyChange on GameCore, which places
 * the unit in the slot held in GameValue.selectValue, moving or removing party members as needed.
 */
using UnityEngine;
using System.Collections;

public class PartyEditPageListAction : UnitPageCommonAction {
	public static PartyEditPageListAction instance;
	
	protected override string prefix { get { return "party_edit_page"; } }

	public static GameObject Create(GameObject parent, int depth) {
		// Destroys the previous instance's panel before creating a new one, so instance always
		// points to the current page.
		if (instance != null) DestroyImmediate(instance.gameObject);
		GameObject obj = GameView.CreateUIPanel<PartyEditPageListAction>("Unit/UnitPage",parent,-1);
		instance = obj.GetComponent<PartyEditPageListAction>();
		
		//ページ情報更新
		GameValue.selectValue = 1;
		
		
		//パーティー画面
		instance.UpdateUI();
		return obj;
	}
	protected override float GetFlickActionPageRateUp() {
		return 0.32f;
	}
	protected override float GetFlickActionPageRateDown() {
		return 0.2f;
	}
	protected override void FlickAction() {
		// Page flicks are ignored while a unit detail is open or when GameCore reports two or more
		// main children.
		if (UnitDetail != null) {
			return;
		}
		if (GameCore.instance.GetMainChildCount () >= 2) {
			return;
		}
		bool isFlick = FlickActionPage (GetFlickActionPageRateUp(), GetFlickActionPageRateDown());
		if (isFlick) {			
		}
	}

	public void UpdateUI() {
		UpdateNowPageList();
		InitDepth();
		InitPage ();

		UnitPartyEditAction p =Party.GetComponent<UnitPartyEditAction>();

		if (p !=null) {
			// Registering UpdateUI as the party change callback makes every party edit redraw this
			// page, which sets the callback again.
			p.callbackPartyChange = UpdateUI;
		}

	}
	
	public override GameObject CreateData(int id, int index) {
		GameObject ret = PartyEditDollAction.Create(GetUnitPanel(index), id, 0, 0);
		ret.name = "Unit" + index;
		return ret;
	}
	
	public override void LoadData(GameObject obj, int id) {
		obj.GetComponent<PartyEditDollAction>().Load(id);
	}
	
	///--------------------------------
	/// <summary>
	/// UnitSelect抜き方　外と繋がる物
	/// </summary>
	/// <param name="param">Parameter.</param>
	public override void ActionUnitSelect(object param) {
		UserUnitModel userUnit = param as UserUnitModel;
		if (userUnit == null) {
			return;
		}
		// The coroutine runs on GameCore rather than on this page, so disabling or destroying the
		// page does not stop it partway.
		GameCore.instance.StartCoroutine (CorPartyChange (userUnit));
	}

	IEnumerator CorPartyChange(UserUnitModel userUnit){
		UserPartyModel party = UserPartyModel.GetNowSelect ();
		//編成板位置を確かめる（既に編成味があるならその位置を確認）
		if (party != null) {
			// A result of -1 skips straight to the final placement below.
			int  partyNum  =  party.CheckPartyNum(userUnit.id);
			if (partyNum != -1) {
				// Choosing the unit that is already in the open slot clears that slot and stops,
				// so picking it again removes it.
				if (partyNum == GameValue.selectValue) {
					//今、このユニットを開いている場所に編成
					yield return GameCore.instance.StartCoroutine (GameCore.instance.LoadC<PartyController>().UpdateParty (null, GameValue.selectValue));
					yield break;
				} else {
					// Otherwise the slots swap. For example, with slot 1 open holding X and the
					// chosen Y in slot 3, slot 1 is cleared, X goes to slot 3, and the placement
					// below puts Y in slot 1.
					int selectVal  =  partyNum;
					UserUnitModel  unit  = party.GetMemeber(GameValue.selectValue);
					//もしいたらその場所から消去
					yield return GameCore.instance.StartCoroutine (GameCore.instance.LoadC<PartyController>().UpdateParty (null, GameValue.selectValue));
					yield return GameCore.instance.StartCoroutine (GameCore.instance.LoadC<PartyController>().UpdateParty (unit, selectVal));
				}
			}
		}
		//かぶっていないので編成
		yield return GameCore.instance.StartCoroutine (GameCore.instance.LoadC<PartyController> ().UpdateParty (userUnit, GameValue.selectValue));

	}

	
	///-----------------------------------------------------------------------
	/// <summary>
	/// CommonUIのデリケイト関数
	/// </summary>
	///-----------------------------------------------------------------------
	public override string GetTitleName() {
		return "パーティ編成";
	}
	
	public override string GetBackContollerName(){
		return "Unit";
	}
	
	public override string GetBackMethodName(){
		return "Top";
	}
}

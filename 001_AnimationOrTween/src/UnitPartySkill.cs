/*
 * Fills a fixed row of skill slot objects from one of four kinds of unit. Each UpdateSkill
 * overload hides the row for a null unit, shows one slot per skill in list order and hides the
 * leftover slots, so skills beyond skillObjs.Length are never shown. The InterfaceModel path binds
 * GameSkillModel values to ActionButtonSkill, and the user and game unit paths bind
 * MasterSkillModel values to ActionButtonSkill2. The battle path instead hands each slot to
 * BattleSkillSelectAction and also drives the End sprite.
 */
using UnityEngine;
using System.Collections.Generic;

public class UnitPartySkill : MonoBehaviour
{
	public GameObject[] skillObjs;

	private UISprite _endSprite;
	public UISprite EndSprite {
		get {
			// Looked up on first use and cached, so later reads skip the search.
			if (_endSprite == null) {
				_endSprite = CustomGameObject.FindComponent<UISprite>(gameObject, "End");
			}
			return _endSprite;
		}
	}

	public void UpdateSkill(InterfaceModel unit)
	{
		if (unit == null) {
			gameObject.SetActive(false);
			return;
		}
		gameObject.SetActive(true);
		List<MasterSkillModel> skills = unit.validSkills;
		// Only skills with isEnableSkillExtend fill slots; with 3 slots and 2 such skills, slots 0
		// and 1 show and slot 2 is hidden.
		skills = skills.FindAll(x => x.isEnableSkillExtend);
		
		int skillsCount = skills.Count;
		int skillObjsCount = skillObjs.Length;
		for (int i = 0; i < skillObjsCount; i ++) {
			GameObject skillObj = skillObjs[i];
			if (i < skillsCount) {
				skillObj.SetActive(true);
				MasterSkillModel skill = skills[i];
				GameSkillModel gameSkill = new GameSkillModel(unit, skill.id);
				var s = SkillDetailAction.SetUIData(skillObj, gameSkill);
				GameView.UpdateButtonAction(s, ActionButtonSkill, gameSkill);
			}
			else {
				skillObj.SetActive(false);
			}
		}
	}

	public void UpdateSkill(UserUnitModel userUnit)
	{
		if (userUnit == null) {
			gameObject.SetActive(false);
			return;
		}
		gameObject.SetActive(true);
		// Unlike the InterfaceModel and GameUnitModel overloads, validDupSkills is used without
		// the isEnableSkillExtend filter.
		List<MasterSkillModel> skills = userUnit.validDupSkills;
		
		int skillsCount = skills.Count;
		int skillObjsCount = skillObjs.Length;
		for (int i = 0; i < skillObjsCount; i ++) {
			GameObject skillObj = skillObjs[i];
			if (i < skillsCount) {
				skillObj.SetActive(true);
				MasterSkillModel skill = skills[i];
				var s = SkillDetailAction.SetUIData(skillObj, skill);
				GameView.UpdateButtonAction(s, ActionButtonSkill2, skill);
			}
			else {
				skillObj.SetActive(false);
			}
		}
	}

	public void UpdateSkill(GameBattleUnit unit)
	{
		if (unit == null) {
			gameObject.SetActive(false);
			// Only the battle path also hides each slot and the End sprite when the unit is null,
			// so nothing from an earlier unit remains if the row is shown again.
			foreach(GameObject skillObj in skillObjs){
				skillObj.SetActive(false);
			}
			EndSprite.gameObject.SetActive(false);
			return;
		}
		gameObject.SetActive(true);
		List<GameSkillModel> skills = unit.battleGameSkills;

		int skillsCount = skills.Count;
		int skillObjsCount = skillObjs.Length;
		for (int i = 0; i < skillObjsCount; i ++) {
			GameObject skillObj = skillObjs[i];
			if (i < skillsCount) {
				skillObj.SetActive(true);
				GameSkillModel skill = skills[i];
				var y = CustomGameObject.AddComponentSafe<BattleSkillSelectAction>(skillObj);
				if(skill != null){
					y.UpdateForSkill(unit, skill);
					// A skill that cannot be used gets null callbacks, with the unit still passed.
					// A null list entry takes the else branch, with the unit-only UpdateForSkill
					// and callback arguments 1, 1.
					if(skill.IsEnableUsedSkill()){
						y.SetButtonCallBack(skill.masterSkill, skill, unit);
					}else{
						y.SetButtonCallBack(null, null, unit);
					}
				}
				else{
					y.UpdateForSkill(unit);
					y.SetButtonCallBack(1, 1, unit);
				}
			}
			else {
				skillObj.SetActive(false);
			}
		}

		if(unit.IsCheckActionEndUnit() || unit.isDead){
			// The fade restarts only when End turns on; while it is already shown, later calls
			// leave the running TweenAlpha alone.
			if(!EndSprite.gameObject.activeSelf){
				EndSprite.GetComponent<TweenAlpha>().ResetToBeginning();
				EndSprite.GetComponent<TweenAlpha>().Play(true);
				EndSprite.gameObject.SetActive(true);
			}
		}
		else{
			EndSprite.gameObject.SetActive(false);
		}
	}
	
	public void UpdateSkill(GameUnitModel gameUnit)
	{
		if (gameUnit == null) {
			gameObject.SetActive(false);
			return;
		}
		gameObject.SetActive(true);
		List<MasterSkillModel> skills = gameUnit.addSkills;
		skills = skills.FindAll(x => x.isEnableSkillExtend);
		
		int skillsCount = skills.Count;
		int skillObjsCount = skillObjs.Length;
		for (int i = 0; i < skillObjsCount; i ++) {
			GameObject skillObj = skillObjs[i];
			if (i < skillsCount) {
				skillObj.SetActive(true);
				MasterSkillModel skill = skills[i];
				var s = SkillDetailAction.SetUIData(skillObj, skill);
				GameView.UpdateButtonAction(s, ActionButtonSkill2, skill);
			}
			else {
				skillObj.SetActive(false);
			}
		}
	}

	public bool IsEndSpriteActive {
		get {
			return EndSprite.gameObject.activeSelf;
		}
	}

	public void ActionButtonSkill(object param)
	{
		// param is cast with as, so an argument that is not a GameSkillModel reaches
		// SkillDetailConfirm as null.
		GameCore.instance.StartCoroutine(GameCore.instance.LoadC<UnitController> ().SkillDetailConfirm (param as GameSkillModel));
	}
	public void ActionButtonSkill2(object param)
	{
		GameCore.instance.StartCoroutine(GameCore.instance.LoadC<UnitController> ().SkillDetailConfirm (param as MasterSkillModel));
	}
}

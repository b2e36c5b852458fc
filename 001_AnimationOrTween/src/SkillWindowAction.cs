/*
 * Skill detail popup. Create builds the SkillStatus panel, sets its depth and assigns the skill
 * before calling UpdateUI, so masterSkill must be set before UpdateUI runs. UpdateUI binds the NG
 * callback to closing the window, writes the detail text and fills up to eight numbered effect
 * slots.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class SkillWindowAction: CommonWindowAction {

	public MasterSkillModel masterSkill;


	public SkillWindowAction () {}

	public static GameObject Create (GameObject parent, int depth, MasterSkillModel masterSkill) {
		GameObject wp = GameView.CreatePanel("Skill/SkillStatus", parent, depth);
		wp.AddComponent<SkillWindowAction>();
		wp.GetComponent<SkillWindowAction>().SettingDepth();
		wp.GetComponent<SkillWindowAction>().masterSkill = masterSkill;
		wp.GetComponent<SkillWindowAction>().UpdateUI();
		return wp;
	}

	public GameObject SkillInfo {
		get {
			return CustomGameObject.FindChild(Window, "SkillInfo");
		}
	}
	public GameObject AddEffect {
		get {
			return CustomGameObject.FindChild(Window, "AddEffect");
		}
	}

	public void UpdateUI () {
		callbackNG = ActionClose;
		CustomGameObject.FindChild(SkillInfo, "Detail").GetComponent<UILabel>().text = masterSkill.detail;
		UpdateConfirmButton();
		UpdateAddEffect();
	}

	private void UpdateAddEffect () {
		// Passive skills list their equip effects and all others list their battle effects. The
		// None marker shows only when the chosen list is empty.
		List<MasterEffectStatusModel> addEffects = masterSkill.isPassive ? masterSkill.addEquipEffect : masterSkill.addBattleEffect;
		CustomGameObject.FindChild(AddEffect, "None").SetActive(addEffects.Count < 1);
		// Slots are children named "1" to "8". Effects beyond the eighth are not shown, and any
		// slot without an effect is hidden.
		for (int i=0; i<8; i++) {
			int id = i + 1;
			GameObject addEffectObject = CustomGameObject.FindChild(AddEffect, id.ToString());
			if (addEffects.Count > i) {
				addEffectObject.SetActive(true);
				CustomGameObject.FindChild(addEffectObject, "Name").GetComponent<UILabel>().text = 
					GameWord.GetEffectStatusName(addEffects[i].effect, addEffects[i].tailStr);
				if (masterSkill.isPassive) {
					// Passive rows append a signed value to the name, such as "+5" or "-3", and
					// clear the Value label. Active rows instead show the effect's turn count,
					// where 0 or less is shown as ∞.
					CustomGameObject.FindChild(addEffectObject, "Name").GetComponent<UILabel>().text = 
						GameWord.GetEffectStatusName(addEffects[i].effect, string.Empty) + string.Empty
							+ (addEffects[i].value < 0 ? string.Empty+addEffects[i].value : "+"+addEffects[i].value);
					CustomGameObject.FindChild(addEffectObject, "Value").GetComponent<UILabel>().text = string.Empty;
				} else {
						CustomGameObject.FindChild(addEffectObject, "Name").GetComponent<UILabel>().text = 
							GameWord.GetEffectStatusName(addEffects[i].effect, addEffects[i].tailStr);
					CustomGameObject.FindChild(addEffectObject, "Value").GetComponent<UILabel>().text = 
						addEffects[i].turn <= 0 ? "効果ターン：∞" : "効果ターン："+addEffects[i].turn;
				}
			} else {
				addEffectObject.SetActive(false);
			}
		}
	}
}

/*
 * Writes a unit's leader skill description into the child "Text" label, or fixed placeholder text
 * when the unit or its skill is null.
 */
using UnityEngine;

public class UnitLeaderSkillLabelAction : MonoBehaviour
{
	protected UILabel LeaderSkillLabel { get { return CustomGameObject.FindComponent<UILabel>(gameObject, "Text"); } }

	/// <summary>
	/// A null unit is passed on as a null skill.
	/// </summary>
	public void UpdateLeaderSkill(GameUnitModel unit)
	{
		MasterSkillModel skill = null;

		if(unit != null)
		{
			skill = unit.masterUnit.leaderSkill;
		}

		UpdateLeaderSkill(skill);
	}

	public void UpdateLeaderSkill(MasterSkillModel skill)
	{
		UILabel label = LeaderSkillLabel;

		if(label != null)
		{
			string text = "リーダースキルなし";

			if(skill != null)
			{
				text = skill.detail;
			}

			label.text = text;
		}
	}
}

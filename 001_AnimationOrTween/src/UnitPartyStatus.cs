/*
 * Writes six stat values into optional labels. The model overloads pass each fixed stat as text,
 * or a dash for every stat when the unit is null, and the string overload skips any label left
 * unassigned.
 */
using UnityEngine;

public class UnitPartyStatus : MonoBehaviour
{
	public UILabel hpLabel;
	public UILabel atkLabel;
	public UILabel defLabel;
	public UILabel matLabel;
	public UILabel mdfLabel;
	public UILabel spdLabel;
	
	public void SetStatus(UserUnitModel unit){
		if(unit == null){
			SetStatus("-", "-", "-", "-", "-", "-");
			return;
		}
		SetStatus(unit.fixedHp.ToString(), unit.fixedAtk.ToString(), unit.fixedDef.ToString(), unit.fixedMat.ToString(), unit.fixedMdf.ToString(), unit.fixedSpd.ToString());
	}
	public void SetStatus(GameUnitModel unit){
		if(unit == null){
			SetStatus("-", "-", "-", "-", "-", "-");
			return;
		}
		SetStatus(unit.fixedHp.ToString(), unit.fixedAtk.ToString(), unit.fixedDef.ToString(), unit.fixedMat.ToString(), unit.fixedMdf.ToString(), unit.fixedSpd.ToString());
	}
	
	public void SetStatus(string hp, string atk, string def, string mat, string mdf, string spd){
		// Each label is null-checked on its own, so a prefab may wire only some of the six.
		if(hpLabel != null){
			hpLabel.text = hp;
		}
		if(atkLabel != null){
			atkLabel.text = atk;
		}
		if(defLabel != null){
			defLabel.text = def;
		}
		if(matLabel != null){
			matLabel.text = mat;
		}
		if(mdfLabel != null){
			mdfLabel.text = mdf;
		}
		if(spdLabel != null){
			spdLabel.text = spd;
		}
	}
}

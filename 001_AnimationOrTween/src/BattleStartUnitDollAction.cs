/*
 * Builds a battle-start unit doll from the shared UnitDoll prefab. Create attaches this component
 * and loads the unit through the inherited Load, which runs the UpdateUI override below, then
 * places the doll at x, y.
 */
using UnityEngine;

public class BattleStartUnitDollAction : BattleUnitDollAction {
	public static GameObject Create(GameObject parent, GameBattleUnit unit, int x, int y)
	{
		GameObject unitDoll = GameView.CreateParts("Unit/UnitDoll", parent);
		var t = CustomGameObject.AddComponentSafe<BattleStartUnitDollAction>(unitDoll);
		t.Load(unit);
		
		CustomGameObject.SetPosition(unitDoll, x, y, 0);
		
		return unitDoll;
	}
	
	protected override void UpdateUI () {
		PlusNum.text = string.Empty;
		UnitLevelNum.text = "Lv." + unit.unitLv;
		UnitText.text = string.Empty;
		
		//モデルのプリセットを使う
		UnitRank.spriteName = unit.masterUnit.rankSpriteName();
		
		//表示を消す　txtをDepultにしても、指定のTxtを設定すると元に戻ってしまう為
		Powerup.SetActive(false);
		Favorite.SetActive(false);
		
		SetSpriteUnitAndFrame(unit);
	}
}

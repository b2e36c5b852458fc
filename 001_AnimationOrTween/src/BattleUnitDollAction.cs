/*
 * Builds a unit doll for a battle unit and fills it from the stored unit. Load must run before any
 * UpdateUI call because every override reads the unit field. Rank is hidden here, and element
 * sprite names are built from the unit's element.
 */
using UnityEngine;

public class BattleUnitDollAction : UnitDollAction {
	protected GameBattleUnit unit;
	
	public static GameObject Create(GameObject parent, GameBattleUnit unit, int x, int y)
	{
		GameObject unitDoll = GameView.CreateParts("Unit/UnitDoll", parent);
		unitDoll.AddComponent<BattleUnitDollAction>();
		unitDoll.GetComponent<BattleUnitDollAction>().Load(unit);
		
		CustomGameObject.SetPosition(unitDoll, x, y, 0);
		
		return unitDoll;
	}
	
	public void Load(GameBattleUnit unit){
		this.unit = unit;
		
		UpdateUI();
	}
	
	protected void AddUpdateUI(){
		UnitText.text = string.Empty;
	}
	protected override void UpdateUI () {
		PlusNum.text = string.Empty;
		UnitLevelNum.text = string.Empty;
		UnitText.text = string.Empty;
		UnitRank.spriteName = string.Empty;
		
		//表示を消す　txtをDepultにしても、指定のTxtを設定すると元に戻ってしまう為
		Powerup.SetActive(false);
		Favorite.SetActive(false);
		
		SetSpriteUnitAndFrame(unit);
		UnitRank.gameObject.SetActive(false);
	}

	public string elementSpriteName() {
		// D2 zero-pads the element to two digits, so element 3 gives unit_zokusei_03.
		return "unit_zokusei_" + unit.element.ToString ("D2");
	}

	public string elementDollSpriteName() {
		return "unit_list_bg_" + unit.element.ToString("D2");
	}
}

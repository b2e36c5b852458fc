/*
 * Draws a unit doll on the battle result screen from a GameBattleUnit instead of an id. Load
 * stores the unit and redraws directly, skipping the base id/tempId check. Only the level and
 * image are shown; the plus value, party text, rank, potential and favorite marks are cleared or
 * hidden.
 */
using UnityEngine;

public class ResultUnitDollAction : UnitDollAction {
	
	protected GameBattleUnit unit;
	
	public static ResultUnitDollAction Create(GameObject parent, GameBattleUnit unit) {
		GameObject obj = GameView.CreateParts ("Unit/UnitDoll", parent);
		ResultUnitDollAction control = obj.AddComponentSafe<ResultUnitDollAction> ();
		control.Load (unit);
		return control;
	}
	
	public void Load(GameBattleUnit unit) {
		this.unit = unit;
		UpdateUI ();
	}
	
	protected void AddUpdateUI() {
		UnitText.text = string.Empty;
	}

	override protected void UpdateUI() {
		// The level comes from the user unit whose id equals the battle unit's masterId.
		UserUnitModel model = UserUnitModel.Find (x => x.id == unit.masterId);
		
		//プラス加算
		PlusNum.text = string.Empty;
		
		//　レベル
		UpdateUILv (model.lv);
		
		//　パーティ編成済み
		UnitText.text = string.Empty;
		
		// ランク
		UnitRank.spriteName = string.Empty;
		
		//　潜在解放
		Powerup.SetActive(false);
		
		//　お気に入り
		Favorite.SetActive(false);
		
		//　画像
		SetSpriteUnitAndFrame(unit);

		UnitRank.gameObject.SetActive(false);
	}
	
	/// <summary>
	/// Public so the level label can be changed on its own after loading.
	/// </summary>
	public void UpdateUILv(int level) {
		//　レベル
		UnitLevelNum.text = "[b]Lv."+ level +"[/b]";
	}
}

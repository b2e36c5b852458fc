/*
 * Draws a doll for picking a base unit on the skill screen. It does the same full redraw as the
 * sell doll: plus value, level, party label, rank, potential count, favorite, equip mark and
 * image. It is never greyed and has no selection badge. The unit is looked up by id on every
 * access, so each drawing step repeats the search.
 */
using UnityEngine;

public class SkillBaseDollAction : UnitDollAction {
	
	public static GameObject Create(GameObject parent, int id, int x, int y) {
		GameObject obj = GameView.CreateParts ("Unit/UnitDoll", parent);
		obj.AddComponent<SkillBaseDollAction> ();
		obj.GetComponent<SkillBaseDollAction> ().Load (id);
		obj.SetPosition (x, y);
		return obj;
	}
	
	public override int margin {
		// Spacing is the base margin plus 140.
		get{ return base.margin + 140; }
	}
	
	protected UserUnitModel unit {
		get {
			return UserUnitModel.Find(x => x.id == id);
		}
	}
	
	public override bool activeUnit {
		get {
			return true;
		}
	}
	
	public override void UpdateNewUI() {

		//プラス加算　
		PlusNum.GetComponent<UILabel>().text = (unit.totalAdd > 0) ? "[i][b][00FF00]＋" + unit.totalAdd + "[-][/b][/i]" : string.Empty;
		
		//　レベル
		UnitLevelNum.text = "[b]Lv."+ unit.lv +"[/b]";
		
		//　パーティ編成済み
		UnitText.text = (unit.isParty)? "パーティ" : string.Empty;
		UnitText.gameObject.SetActive(!UnitText.text.IsNullOrEmpty ());
		
		// ランク
		UnitRank.spriteName = unit.rankSpriteName();
		
		//　潜在解放
		Powerup.SetActive(unit.powerUpCount > 0);
		PowerupCount.text = unit.powerUpCount.ToString();
		
		//　お気に入り
		Favorite.SetActive(unit.favorite > 0);
		
		// 装備中マーク
		SetEquipFavorite(unit);
		
		//　画像
		SetSpriteUnitAndFrame(unit);

		UnitRank.gameObject.SetActive(true);
		
		UpdateKeepUI ();
	}

	public override void UpdateKeepUI() {
			// The light refresh only reapplies the tint, which is always white because activeUnit
			// is true.
			ActiveUnit ();
		
	}
}

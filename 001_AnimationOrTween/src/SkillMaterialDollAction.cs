/*
 * Draws a doll for skill material units, the same way as the skill base doll except that the
 * unit's isSkillExtend flag decides whether it is drawn active. The unit is searched for by id on
 * every access and never cached.
 */
using UnityEngine;

public class SkillMaterialDollAction : UnitDollAction {

	public static GameObject Create(GameObject parent, int id, int x, int y) {
		GameObject obj = GameView.CreateParts ("Unit/UnitDoll", parent);
		obj.AddComponent<SkillMaterialDollAction> ();
		obj.GetComponent<SkillMaterialDollAction> ().Load (id);
		obj.SetPosition (x, y);
		return obj;
	}
	
	public override int margin {
		get{ return base.margin + 140; }
	}
	
	protected UserUnitModel unit {
		get {
			return UserUnitModel.Find(x => x.id == id);
		}
	}
	
	public override bool activeUnit {
		get {
			// When this is false, activeColor is grey, so units without isSkillExtend appear
			// dimmed after ActiveUnit.
			return unit.isSkillExtend;
		}
	}
	
	public override void UpdateNewUI() {
		
		//プラス加算
		PlusNum.text = (unit.totalAdd > 0) ? "[i][b][00FF00]＋" + unit.totalAdd + "[-][/b][/i]" : string.Empty;
		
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
			// Reapplies only the tint; the other fields stay as the last full redraw left them.
			ActiveUnit ();
		
	}
}

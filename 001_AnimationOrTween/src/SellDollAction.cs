/*
 * Draws a unit doll in the sell list, tied to the shared GameValue.selectList of chosen unit ids.
 * The unit is looked up by id on every access and never cached. Units that cannot be sold, or are
 * already chosen, are drawn grey, and chosen units get a "!" badge. A favorite broadcast for this
 * unit triggers a full redraw.
 */
using System;
using UnityEngine;

public class SellDollAction : UnitDollAction {
	
	public static GameObject Create(GameObject parent, int id, int x, int y) {
		GameObject obj = GameView.CreateParts ("Unit/UnitDoll", parent);
		obj.AddComponent<SellDollAction> ();
		obj.GetComponent<SellDollAction> ().Load (id);
		obj.SetPosition (x, y);
		return obj;
	}

	public override int margin {
		// Adds 140 to the base margin; with the base value of 140 this gives 280.
		get{ return base.margin + 140; }
	}
	
	protected UserUnitModel unit {
		get {
			return UserUnitModel.Find(x => x.id == id);
		}
	}
	
	public override bool activeUnit {
		get {
			
			// Active only when a unit is found, it is sellable and its id is not yet in
			// selectList, so a chosen unit is drawn grey.
			if (unit == null) {
				return false;
			}
			
			if (unit.isEnableSell) {
				int index = GameValue.selectList.FindIndex (x => x == unit.id);
				if (index != -1) {
					return false;
				}
				return true;
			} else {
				return false;
			}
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
		
		ActiveUnit();

		UISprite batchSprite = BatchSprite;
		UILabel batchLabel = BatchLabel;
		// If either badge part is missing, the selection mark is left as it is.
		if (batchLabel == null || batchSprite == null) {
			return;
		}

		// The badge is shown only for chosen ids and is set to 30x30 each time it appears.
		if (GameValue.selectList.Contains(unit.id)) {

			batchSprite.gameObject.SetActive (true);
			batchLabel.text = "!";
			
			batchSprite.width = 30;
			batchSprite.height = 30;

		} else {
			batchSprite.gameObject.SetActive (false);
		}
	}

	override protected void CallbackFavorite(UserUnitModel unit) {
		
		// The base updates the equip and favorite marks; for the matching id, the whole doll is
		// then redrawn so the other fields follow as well.
		base.CallbackFavorite (unit);
		
		if (unit == null) {
			return;
		}
		
		if (this.id != unit.id) {
			return;
		}

		UpdateNewUI ();

	}
}

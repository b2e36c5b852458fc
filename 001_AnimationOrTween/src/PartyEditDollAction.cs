/*
 * Sets up a unit doll for party editing. Create builds the shared doll prefab, attaches this
 * component and loads a unit id. The base UpdateUI then picks either a full redraw or a light
 * refresh. The unit model is looked up by id and cached until the next UpdateUI call. This doll is
 * always drawn at full color and shows a party label for units already in a party.
 */
using UnityEngine;

public class PartyEditDollAction : UnitDollAction {
	private UserUnitModel _unit;

	public static GameObject Create(GameObject parent, int id, int x, int y) {
		GameObject obj = GameView.CreateParts ("Unit/UnitDoll", parent);
		obj.AddComponent<PartyEditDollAction> ();
		obj.GetComponent<PartyEditDollAction> ().Load (id);
		obj.SetPosition (x, y);
		return obj;
	}

	protected UserUnitModel unit {
		get {
			if (_unit == null) {
				_unit = UserUnitModel.Find (x => x.id == id);
			}
			return _unit;
		}
	}

	public override bool activeUnit {
		get {
			return true;
		}
	}

	override protected void UpdateUI() {
		// Drops the cached model so that the redraw below reads the model again instead of the one
		// found earlier.
		this._unit = null;
		base.UpdateUI ();
	}

	public override void UpdateNewUI() {
		
		//プラス加算
		PlusNum.text = (unit.totalAdd > 0) ? "[i][b][00FF00]＋" + unit.totalAdd + "[-][/b][/i]" : string.Empty;

		//　レベル
		UnitLevelNum.text = "[b]Lv." + unit.lv + "[/b]";
		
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
		
		//　パーティ編成済み
		UnitText.text = (unit.isParty)? "パーティ" : string.Empty;
		UnitText.gameObject.SetActive(!UnitText.text.IsNullOrEmpty ());
		
		ActiveUnit ();
	}

	// Update is called once per frame
	public override void Update () {
		// Runs every frame, so the favorite mark follows the model without waiting for a callback;
		// it skips when no model matches the id.
		if (this.unit == null) {
			return;
		}

		Favorite.SetActive(unit.favorite > 0);
	}
}

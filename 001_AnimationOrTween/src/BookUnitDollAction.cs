/*
 * Shows a master unit as a book entry. Create attaches this component, and Load stores the model
 * and fills the doll, labelling it with the book ID and showing its rank sprite.
 */
using UnityEngine;

public class BookUnitDollAction : GameUnitDollBaseAction {
	protected MasterUnitModel unit;
	
	public static GameObject Create(GameObject parent, MasterUnitModel unit, int x, int y)
	{
		GameObject unitDoll = GameView.CreateParts("Unit/UnitDoll", parent);
		unitDoll.AddComponent<BookUnitDollAction>();
		unitDoll.GetComponent<BookUnitDollAction>().Load(unit);

		CustomGameObject.SetPosition(unitDoll, x, y, 0);
		
		return unitDoll;
	}
	
	public void Load(MasterUnitModel unit){
		this.unit = unit;

		UpdateUI();
	}
	
	// スクロールバー最後尾の供給No
	public override int endPos {
		get {
			// Example: y -400, height 200, margin 10, baseHeight 1136 and gameHeight 960 give
			// -400-100-10-176-120 = -806, so a shorter game area moves the end further down.
			return (int)CustomGameObject.LocalPosition (gameObject).y - height/2 - margin - (int)(GameValue.baseHeight - GameValue.gameHeight) - 120;
		}
	}
	
	protected override void UpdateUI () {
		PlusNum.text = string.Empty;
		UnitLevelNum.text = "ID." + unit.bookId;
		UnitText.text = string.Empty;
		UnitRank.spriteName = unit.rankSpriteName();

		//表示を消す　txtをDepultにしても、指定のTxtを設定すると元に戻ってしまう為
		Powerup.SetActive(false);
		Favorite.SetActive(false);

		SetSpriteUnitAndFrame(unit, true);
		GameView.UpdateColor(UnitText.gameObject, Color.white);
		UnitRank.gameObject.SetActive(true);
	}
}

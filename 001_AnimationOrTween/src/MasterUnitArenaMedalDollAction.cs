/*
 * Variant of the master unit icon that always shows the rank and a fixed 'Lv.1'. It hides the
 * power-up and favorite badges, enables drag scrolling, and draws the sprite without color
 * changes.
 */
using UnityEngine;

public class MasterUnitArenaMedalDollAction : MasterUnitDollAction
{
	public static GameObject Create(GameObject parent, MasterUnitModel unit, int x, int y)
	{
		GameObject gameObject = GameView.CreateParts("Unit/UnitDoll", parent);
		gameObject.AddComponent<MasterUnitArenaMedalDollAction>();
		gameObject.GetComponent<MasterUnitArenaMedalDollAction>().Load(unit);
		CustomGameObject.SetPosition(gameObject, (float)x, (float)y);
		return gameObject;
	}

	protected override void UpdateUI()
	{
		PlusNum.GetComponent<UILabel>().text = string.Empty;
		UnitLevelNum.GetComponent<UILabel>().text = "[b]Lv.1[/b]";
		UnitText.text = string.Empty;
		UnitRank.spriteName = unit.rankSpriteName();
		Powerup.SetActive(false);
		Favorite.SetActive(false);
		buttonObject.GetComponent<UIDragScrollView>().enabled = true;
		SetSpriteUnitAndFrame(unit, isSetColor: false);
		UnitRank.gameObject.SetActive(true);
	}
}

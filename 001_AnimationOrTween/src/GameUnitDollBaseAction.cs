/*
 * Base icon for a GameUnitModel held in atc. Load stores the unit and then refreshes. The default
 * UpdateUI clears every label and badge and hides the rank, drawing only the sprite and frame.
 */
using UnityEngine;

public class GameUnitDollBaseAction : UnitDollAction
{
	protected GameUnitModel atc;

	public static GameObject Create(GameObject parent, GameUnitModel unit, int x, int y)
	{
		GameObject gameObject = GameView.CreateParts("Unit/UnitDoll", parent);
		gameObject.AddComponent<GameUnitDollBaseAction>();
		gameObject.GetComponent<GameUnitDollBaseAction>().Load(unit);
		CustomGameObject.SetPosition(gameObject, (float)x, (float)y);
		return gameObject;
	}

	public void Load(GameUnitModel unit)
	{
		// Assigned before UpdateUI so that overrides read the new unit.
		atc = unit;
		UpdateUI();
	}

	protected void AddUpdateUI()
	{
		UnitText.text = string.Empty;
	}

	protected override void UpdateUI()
	{
		PlusNum.text = string.Empty;
		UnitLevelNum.text = string.Empty;
		UnitText.text = string.Empty;
		UnitRank.spriteName = string.Empty;
		Powerup.SetActive(false);
		Favorite.SetActive(false);
		SetSpriteUnitAndFrame(atc);
		UnitRank.gameObject.SetActive(false);
	}
}

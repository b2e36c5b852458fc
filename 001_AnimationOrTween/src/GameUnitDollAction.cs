/*
 * Icon for a GameUnitModel passed in directly rather than looked up. The inherited Load stores it
 * in atc and calls UpdateUI, which draws level, plus value, rank and power-up badge, or the blank
 * state when atc is null. The favorite mark is always hidden.
 */
using UnityEngine;

public class GameUnitDollAction : GameUnitDollBaseAction
{
	public static GameObject Create(GameObject parent, GameUnitModel unit, int x = 0, int y = 0)
	{
		GameObject gameObject = GameView.CreateParts("Unit/UnitDoll", parent);
		gameObject.AddComponent<GameUnitDollAction>();
		gameObject.GetComponent<GameUnitDollAction>().Load(unit);
		CustomGameObject.SetPosition(gameObject, (float)x, (float)y);
		return gameObject;
	}

	protected override void UpdateUI()
	{
		if (atc != null)
		{
			UpdateUnit();
		}
		else
		{
			UpdateBlank();
		}
	}

	protected void UpdateUnit()
	{
		PlusNum.text = ((atc.totalAdd <= 0) ? string.Empty : ("[i][b][00FF00]＋" + atc.totalAdd + "[-][/b][/i]"));
		UnitLevelNum.text = "[b]Lv." + atc.lv + "[/b]";
		UnitText.text = string.Empty;
		UnitRank.spriteName = atc.rankSpriteName();
		PowerupCount.text = atc.powerUpCount.ToString();
		Powerup.SetActive(atc.powerUpCount > 0);
		Favorite.SetActive(false);
		SetSpriteUnitAndFrame(atc);
		UnitRank.gameObject.SetActive(true);
	}
}

/*
 * Icon for the helper at position id in GameUnitModel.GetHelpers(); the number given to Create is
 * a list index. UpdateUI shows level, plus value, rank and power-up badge, hides the favorite
 * mark, and enables drag scrolling on the button.
 */
using UnityEngine;

public class HelperDollAction : UnitDollAction
{
	public static GameObject Create(GameObject parent, int index, int x = 0, int y = 0)
	{
		GameObject gameObject = GameView.CreateParts("Unit/UnitDoll", parent);
		gameObject.AddComponent<HelperDollAction>();
		gameObject.GetComponent<HelperDollAction>().Load(index);
		CustomGameObject.SetPosition(gameObject, (float)x, (float)y);
		return gameObject;
	}

	/// <summary>
	/// Fetches the helper list on every read; id must be a valid index into it.
	/// </summary>
	protected GameUnitModel unit => GameUnitModel.GetHelpers()[id];

	protected void AddUpdateUI()
	{
		UnitText.text = string.Empty;
	}

	protected override void UpdateUI()
	{
		PlusNum.text = ((unit.totalAdd <= 0) ? string.Empty : ("[i][b][00FF00]＋" + unit.totalAdd + "[-][/b][/i]"));
		UnitLevelNum.text = "[b]Lv." + unit.lv + "[/b]";
		UnitText.text = string.Empty;
		UnitRank.spriteName = unit.rankSpriteName();
		PowerupCount.text = unit.powerUpCount.ToString();
		Powerup.SetActive(unit.powerUpCount > 0);
		Favorite.SetActive(false);
		buttonObject.GetComponent<UIDragScrollView>().enabled = true;
		SetSpriteUnitAndFrame(unit);
		UnitRank.gameObject.SetActive(true);
	}
}

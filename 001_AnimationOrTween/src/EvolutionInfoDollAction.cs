/*
 * Icon that previews a user unit's evolution result. It finds the evolution record for the unit's
 * master id and shows that record's rank and sprites. The level is a red 1, and the red power-up
 * count is derived from the current unit.
 */
using UnityEngine;

public class EvolutionInfoDollAction : UnitDollAction
{
	public static GameObject Create(GameObject parent, int id, int x = 0, int y = 0)
	{
		GameObject gameObject = GameView.CreateParts("Unit/UnitDoll", parent);
		gameObject.AddComponent<EvolutionInfoDollAction>();
		gameObject.GetComponent<EvolutionInfoDollAction>().Load(id);
		CustomGameObject.SetPosition(gameObject, (float)x, (float)y);
		return gameObject;
	}

	protected UserUnitModel unit
	{
		get
		{
			return UserUnitModel.Find((UserUnitModel x) => x.id == id);
		}
	}

	private MasterUnitEvolutionModel evol
	{
		get
		{
			return MasterUnitEvolutionModel.Find((MasterUnitEvolutionModel x) => x.masterUnitId == unit.masterUnitId);
		}
	}

	protected void AddUpdateUI()
	{
		UnitText.text = string.Empty;
	}

	protected override void UpdateUI()
	{
		PlusNum.text = ((unit.totalAdd <= 0) ? string.Empty : ("[i][b][00FF00]＋" + unit.totalAdd + "[-][/b][/i]"));
		UnitLevelNum.text = "[b]Lv.[FF0000]1[-][/b]";
		UnitText.text = string.Empty;
		UnitRank.spriteName = evol.evolutionUnit.rankSpriteName();
		Powerup.SetActive(powerUpcount() > 0);
		PowerupCount.text = "[FF0000]" + powerUpcount() + "[-]";
		Favorite.SetActive(unit.favorite > 0);
		SetEquipFavorite(unit);
		SetSpriteUnitAndFrame(evol, unit);
		UnitRank.gameObject.SetActive(true);
	}

	/// <summary>
	/// Maps the current power-up count to 1 if it is 3 or more and to 0 otherwise; for example, 4
	/// gives 1 and 2 gives 0. A result of 0 hides the badge.
	/// </summary>
	private int powerUpcount()
	{
		int count = unit.powerUpCount;
		if (count >= 3)
		{
			count = 1;
		}
		else
		{
			count = 0;
		}
		return count;
	}
}

/*
 * Icon for a user unit found by id that is active when isEvolution is set. It is drawn white when
 * either isEvolution or isEvolutionSelect holds, and gray otherwise. Create stores showText before
 * calling Load. UpdateNewUI fills the badges and, when showText is set, a reason tag, then calls
 * UpdateKeepUI, which calls ActiveUnit.
 */
using UnityEngine;

public class EvolutionBaseDollAction : UnitDollAction
{
	/// <summary>
	/// When false, UpdateNewUI leaves UnitText and its visibility untouched.
	/// </summary>
	private bool _showText;

	public static GameObject Create(GameObject parent, int id, int x = 0, int y = 0, bool showText = true)
	{
		GameObject gameObject = GameView.CreateParts("Unit/UnitDoll", parent);
		gameObject.AddComponent<EvolutionBaseDollAction>();
		gameObject.GetComponent<EvolutionBaseDollAction>()._showText = showText;
		gameObject.GetComponent<EvolutionBaseDollAction>().Load(id);
		CustomGameObject.SetPosition(gameObject, (float)x, (float)y);
		return gameObject;
	}

	public override int margin
	{
		get
		{
			return base.margin + 140;
		}
	}

	protected UserUnitModel unit
	{
		get
		{
			return UserUnitModel.Find((UserUnitModel x) => x.id == id);
		}
	}

	public override bool activeUnit => unit.isEvolution;

	public override Color activeColor
	{
		get
		{
			if (unit.isEvolution)
			{
				return Color.white;
			}
			if (unit.isEvolutionSelect)
			{
				return Color.white;
			}
			return Color.gray;
		}
	}

	public override void UpdateNewUI()
	{
		PlusNum.text = ((unit.totalAdd <= 0) ? string.Empty : ("[i][b][00FF00]＋" + unit.totalAdd + "[-][/b][/i]"));
		UnitLevelNum.GetComponent<UILabel>().text = "[b]Lv." + unit.lv + "[/b]";
		if (_showText)
		{
			// Applies only to isEvolutionSelect units: below max normal level shows 'Lv 不足',
			// otherwise a failed checkEvol for the master unit shows '素材不足', otherwise no tag.
			UnitText.text = ((!unit.isEvolutionSelect) ? string.Empty : ((!unit.isMaxNormalLv) ? "Lv 不足" : ((!MasterUnitEvolutionModel.checkEvol(unit.masterUnitId)) ? "素材不足" : string.Empty)));
			UnitText.gameObject.SetActive(!CustomString.IsNullOrEmpty(UnitText.text));
		}
		UnitRank.spriteName = unit.rankSpriteName();
		Powerup.SetActive(unit.powerUpCount > 0);
		PowerupCount.text = unit.powerUpCount.ToString();
		Favorite.SetActive(unit.favorite > 0);
		SetEquipFavorite(unit);
		SetSpriteUnitAndFrame(unit);
		UnitRank.gameObject.SetActive(true);
		UpdateKeepUI();
	}

	public override void UpdateKeepUI()
	{
		ActiveUnit();
	}
}


/// <summary>
/// Icon for a user unit found by id that is active only when the unit is crystal-flagged and not in
/// the party; a missing unit counts as inactive. UpdateNewUI fills the badges and colors the tag,
/// and UpdateKeepUI sets the tag text from the unit's readiness before calling ActiveUnit.
/// </summary>
public class CrystalDollAction : UnitDollAction
{
	public static UnityEngine.GameObject Create(UnityEngine.GameObject parent, int id, int x, int y)
	{
		UnityEngine.GameObject gameObject = GameView.CreateParts("Unit/UnitDoll", parent);
		gameObject.AddComponent<CrystalDollAction>();
		gameObject.GetComponent<CrystalDollAction>().Load(id);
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

	public override bool activeUnit
	{
		get
		{
			if (unit == null)
			{
				return false;
			}
			if (unit.isCrystal)
			{
				return !unit.isParty;
			}
			return false;
		}
	}

	public override void UpdateNewUI()
	{
		PlusNum.text = ((unit.totalAdd <= 0) ? string.Empty : ("[i][b][00FF00]＋" + unit.totalAdd + "[-][/b][/i]"));
		UnitLevelNum.text = "[b]Lv." + unit.lv + "[/b]";
		// Non-crystal units get red tag text; the text itself is set in UpdateKeepUI.
		UnitText.color = ((!unit.isCrystal) ? UnityEngine.Color.red : UnityEngine.Color.white);
		UnitRank.spriteName = unit.rankSpriteName();
		Powerup.SetActive(unit.powerUpCount > 0);
		PowerupCount.text = unit.powerUpCount.ToString();
		Favorite.SetActive(unit.favorite > 0);
		SetSpriteUnitAndFrame(unit);
		UnitRank.gameObject.SetActive(true);
		UpdateKeepUI();
	}

	public override void UpdateKeepUI()
	{
		// Checked in order: below max final level shows 'Lv 不足', then a job below max level shows
		// '熟練度不足', then party membership; a ready unit outside the party gets no tag.
		UnitText.text = ((!unit.isMaxFinalLv) ? "Lv 不足" : (unit.baseUserJob.isMaxLv ? (unit.isParty ? "パーティ" : string.Empty) : "熟練度不足"));
		UnitText.gameObject.SetActive(!CustomString.IsNullOrEmpty(UnitText.text));
		ActiveUnit();
	}
}

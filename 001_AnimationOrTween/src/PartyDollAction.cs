
/// <summary>
/// Icon for a user unit found by id, with the lookup cached in _unit. UpdateUI clears the cache and
/// fetches again, then shows the unit's labels and badges, or the base blank state if the unit is
/// gone. Update keeps the favorite mark current every frame from the cached unit.
/// </summary>
public class PartyDollAction : UnitDollAction
{
	private UserUnitModel _unit;

	public static UnityEngine.GameObject Create(UnityEngine.GameObject parent, int id, int x = 0, int y = 0)
	{
		UnityEngine.GameObject gameObject = GameView.CreateParts("Unit/UnitDoll", parent);
		gameObject.AddComponent<PartyDollAction>();
		gameObject.GetComponent<PartyDollAction>().Load(id);
		CustomGameObject.SetPosition(gameObject, (float)x, (float)y);
		return gameObject;
	}

	protected UserUnitModel unit
	{
		get
		{
			if (_unit == null)
			{
				_unit = UserUnitModel.Find((UserUnitModel x) => x.id == id);
			}
			return _unit;
		}
	}

	protected override void UpdateUI()
	{
		// Without this reset, a unit replaced or removed since the last refresh would still be
		// drawn.
		_unit = null;
		if (unit != null)
		{
			UpdateUnitUI();
		}
		else
		{
			UpdateBlank();
		}
	}

	protected void UpdateUnitUI()
	{
		PlusNum.text = ((unit.totalAdd <= 0) ? string.Empty : ("[i][b][00FF00]＋" + unit.totalAdd + "[-][/b][/i]"));
		UnitLevelNum.text = "[b]Lv." + unit.lv + "[/b]";
		UnitText.text = string.Empty;
		UnitRank.spriteName = unit.rankSpriteName();
		Powerup.SetActive(unit.powerUpCount > 0);
		PowerupCount.text = unit.powerUpCount.ToString();
		Favorite.SetActive(unit.favorite > 0);
		SetEquipFavorite(unit);
		SetSpriteUnitAndFrame(unit);
		UnitRank.gameObject.SetActive(true);
	}

	public override void Update()
	{
		if (unit != null)
		{
			Favorite.SetActive(unit.favorite > 0);
		}
	}
}


/// <summary>
/// General icon for a user unit found by id, with the lookup cached in _unit. UpdateUI drops the
/// cache so each refresh reads the current model, then fills the labels and badges only if the unit
/// exists. Update keeps the favorite mark in step every frame, and CreateNonPartyLabel also clears
/// the tag text after loading.
/// </summary>
public class DefaultDollAction : UnitDollAction
{
	/// <summary>
	/// Cache behind the unit property; null means the next read looks the unit up again.
	/// </summary>
	private UserUnitModel _unit;

	public static UnityEngine.GameObject Create(UnityEngine.GameObject parent, int id, int x = 0, int y = 0)
	{
		UnityEngine.GameObject gameObject = GameView.CreateParts("Unit/UnitDoll", parent);
		gameObject.AddComponent<DefaultDollAction>();
		gameObject.GetComponent<DefaultDollAction>().Load(id);
		CustomGameObject.SetPosition(gameObject, (float)x, (float)y);
		return gameObject;
	}

	public static UnityEngine.GameObject CreateNonPartyLabel(UnityEngine.GameObject parent, int id, int x = 0, int y = 0)
	{
		UnityEngine.GameObject gameObject = GameView.CreateParts("Unit/UnitDoll", parent);
		gameObject.AddComponent<DefaultDollAction>();
		gameObject.GetComponent<DefaultDollAction>().Load(id);
		gameObject.GetComponent<DefaultDollAction>().AddUpdateUI();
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

	protected void AddUpdateUI()
	{
		UnitText.text = string.Empty;
	}

	protected override void UpdateUI()
	{
		// Clearing the cache forces a fresh lookup, so a changed or removed unit is picked up;
		// when no unit is found, nothing is redrawn.
		_unit = null;
		if (unit != null)
		{
			PlusNum.text = ((unit.totalAdd <= 0) ? string.Empty : ("[i][b][00FF00]＋" + unit.totalAdd + "[-][/b][/i]"));
			UnitLevelNum.text = "[b]Lv." + unit.lv + "[/b]";
			UnitRank.spriteName = unit.rankSpriteName();
			Powerup.SetActive(unit.powerUpCount > 0);
			PowerupCount.text = unit.powerUpCount.ToString();
			Favorite.SetActive(unit.favorite > 0);
			SetEquipFavorite(unit);
			SetSpriteUnitAndFrame(unit);
			UnitRank.gameObject.SetActive(true);
		}
	}

	public override void Update()
	{
		if (unit != null)
		{
			// Runs every frame on the cached unit, so a favorite change on that object shows
			// without a full refresh.
			Favorite.SetActive(unit.favorite > 0);
		}
	}

	public void OnDragScrollView()
	{
		buttonObject.GetComponent<UIDragScrollView>().enabled = true;
	}
}


/// <summary>
/// Icon for a user unit found by id that is active only when the unit can equip the type of
/// masterItem. Reset calls ActiveUnit again after masterItem is assigned. UpdateUI shows the unit's
/// labels and badges, or the blank state when no unit matches.
/// </summary>
public class ItemBuyDollAction : UnitDollAction
{
	/// <summary>
	/// Set by the caller; while it is null, the icon reports inactive.
	/// </summary>
	public MasterItemModel masterItem;

	public static UnityEngine.GameObject Create(UnityEngine.GameObject parent, int id, int x, int y)
	{
		UnityEngine.GameObject gameObject = GameView.CreateParts("Unit/UnitDoll", parent);
		gameObject.AddComponent<ItemBuyDollAction>();
		gameObject.GetComponent<ItemBuyDollAction>().Load(id);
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

	public override bool activeUnit
	{
		get
		{
			if (unit != null && masterItem != null)
			{
				// Active if any entry of GetValidEquipItem equals the item's type; for example,
				// valid types {2, 5} with type 5 gives true.
				return unit.GetValidEquipItem().FindAll((int type) => type == masterItem.type).Count > 0;
			}
			return false;
		}
	}

	public void Reset()
	{
		ActiveUnit();
	}

	protected override void UpdateUI()
	{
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
}


/// <summary>
/// Icon for a user unit found by id. UpdateUI calls UpdateUnitUI to show level, bonus, rank,
/// power-up and favorite marks, or calls the base UpdateBlank when no unit matches.
/// </summary>
public class ComposeInfoMaterialDollAction : UnitDollAction
{
	public static UnityEngine.GameObject CreateForMatetial(UnityEngine.GameObject parent, int id, int x, int y)
	{
		UnityEngine.GameObject gameObject = GameView.CreateParts("Unit/UnitDoll", parent);
		gameObject.AddComponent<ComposeInfoMaterialDollAction>();
		gameObject.GetComponent<ComposeInfoMaterialDollAction>().Load(id);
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
			// Searched again on every read, and UpdateUnitUI reads it many times per refresh.
			return UserUnitModel.Find((UserUnitModel x) => x.id == id);
		}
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
		// This icon never shows a status tag, so its text is cleared on each refresh.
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

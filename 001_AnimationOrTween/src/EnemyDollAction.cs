
/// <summary>
/// Icon for an enemy master record found by id. UpdateUI shows its level, rank, power-up count and
/// favorite mark, or the base blank state when no record matches. No plus value, tag text or equip
/// favorite is shown.
/// </summary>
public class EnemyDollAction : UnitDollAction
{
	public static UnityEngine.GameObject Create(UnityEngine.GameObject parent, int id, int x, int y)
	{
		UnityEngine.GameObject gameObject = GameView.CreateParts("Unit/UnitDoll", parent);
		gameObject.AddComponent<EnemyDollAction>();
		gameObject.GetComponent<EnemyDollAction>().Load(id);
		CustomGameObject.SetPosition(gameObject, (float)x, (float)y);
		return gameObject;
	}

	protected MasterEnemyModel unit
	{
		get
		{
			// Looked up again on every read.
			return MasterEnemyModel.Find((MasterEnemyModel x) => x.id == id);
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
		PlusNum.text = string.Empty;
		UnitLevelNum.text = "[b]Lv." + unit.lv + "[/b]";
		UnitText.text = string.Empty;
		UnitRank.spriteName = unit.rankSpriteName();
		Powerup.SetActive(unit.powerUpCount > 0);
		PowerupCount.text = unit.powerUpCount.ToString();
		Favorite.SetActive(unit.favorite > 0);
		SetSpriteUnitAndFrame(unit);
		UnitRank.gameObject.SetActive(true);
	}
}


/// <summary>
/// Icon for one user unit, found by id, whose active state follows the unit's isFusion flag. Create
/// builds the shared UnitDoll part, attaches this component, loads the id and places it.
/// UpdateNewUI fills the labels and badges from the unit and ends with UpdateKeepUI, which hands
/// over to the base ActiveUnit.
/// </summary>
public class ComposeBaseDollAction : UnitDollAction
{
	public static UnityEngine.GameObject Create(UnityEngine.GameObject parent, int id, int x, int y)
	{
		UnityEngine.GameObject gameObject = GameView.CreateParts("Unit/UnitDoll", parent);
		ComposeBaseDollAction composeBaseDollAction = CustomGameObject.AddComponentSafe<ComposeBaseDollAction>(gameObject);
		composeBaseDollAction.enabled = true;
		composeBaseDollAction.Load(id);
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

	public override bool activeUnit => unit.isFusion;

	public override void Update()
	{
	}

	public override void UpdateNewUI()
	{
		// Copied to a local so the id lookup runs once per refresh, not once for every field.
		UserUnitModel unit = this.unit;
		// Zero or negative totalAdd leaves the label empty; a totalAdd of 5 shows a bold, italic,
		// green '＋5'.
		PlusNum.text = ((unit.totalAdd <= 0) ? string.Empty : ("[i][b][00FF00]＋" + unit.totalAdd + "[-][/b][/i]"));
		UnitLevelNum.text = "[b]Lv." + unit.lv + "[/b]";
		UnitText.text = (unit.isParty ? "パーティ" : string.Empty);
		UnitText.gameObject.SetActive(!CustomString.IsNullOrEmpty(UnitText.text));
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

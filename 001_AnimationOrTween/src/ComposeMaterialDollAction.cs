
/// <summary>
/// Icon built on SellDollAction that uses the inherited unit. It is active only when the unit can
/// serve as a fusion material and is not yet in GameValue.selectList. UpdateNewUI fills the labels
/// and badges, picks the tag text by priority, then calls UpdateKeepUI.
/// </summary>
public class ComposeMaterialDollAction : SellDollAction
{
	public static UnityEngine.GameObject Create(UnityEngine.GameObject parent, int id, int x, int y)
	{
		UnityEngine.GameObject gameObject = GameView.CreateParts("Unit/UnitDoll", parent);
		gameObject.AddComponent<ComposeMaterialDollAction>();
		gameObject.GetComponent<ComposeMaterialDollAction>().Load(id);
		CustomGameObject.SetPosition(gameObject, (float)x, (float)y);
		return gameObject;
	}

	public override bool activeUnit
	{
		get
		{
			if (unit.isEnableFusionMaterial)
			{
				// A unit that is already selected turns inactive; for example, id 12 present in
				// selectList gives false.
				int index = GameValue.selectList.FindIndex((int x) => x == unit.id);
				if (index != -1)
				{
					return false;
				}
				return true;
			}
			return false;
		}
	}

	public override void UpdateNewUI()
	{
		PlusNum.text = ((unit.totalAdd <= 0) ? string.Empty : ("[i][b][00FF00]＋" + unit.totalAdd + "[-][/b][/i]"));
		UnitLevelNum.text = "[b]Lv." + unit.lv + "[/b]";
		UnitText.text = (unit.isPowerUpMaterial ? "限界突破" : string.Empty);
		// The limit-break tag (限界突破) takes priority; the party tag is used only when that text is
		// empty.
		if (CustomString.IsNullOrEmpty(UnitText.text))
		{
			UnitText.text = ((!unit.isParty) ? string.Empty : "パーティ");
		}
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
}

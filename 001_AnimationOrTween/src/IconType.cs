/// <summary>
/// アイコンのアイテムID
/// </summary>
public static class IconType
{
	public const int MONEY = GameUIDefine.SpriteIconGold;
}

/// <summary>
/// 蓬莱の種別
/// </summary>
public static class TownType
{
	// 武器
	public const int Weapon			=  1;
	// 防具
	public const int Protect		=  2;

	// アイテム
	public const int Item			=  3;

	// 合成素材
	public const int Compose		=  4;

	// 以下、細分化種別（武器等）
	public const int WepCr			=  5; //武器
	/// <summary>
	/// The Cr/St pairs, from 5 through 12, split one goods kind into two types each, so a kind
	/// appears twice in this range.
	/// </summary>
	public const int WepSt			=  6; //武器
	public const int ProtectCr		=  7; //防具
	public const int ProtectSt		=  8; //防具
	public const int AccesaryCr		=  9; //アクセサリ
	public const int AccesarySt		= 10; //アクセサリ

	public const int MaterialCr		= 11; //素材（身代わり合成素材）
	public const int MaterialSt		= 12; //素材（身代わり合成素材）

	/// <summary>
	/// Values from 13 up are recipe types for the three equipment kinds.
	/// </summary>
	public const int WepRecipe		= 13; //武器レーシピ
	public const int ProtectRecipe	= 14; //防具レシピ
	public const int AccesaryRecipe	= 15; //アクセサリレシピ
}

/// <summary>
/// 属性 (GameWord: 2=火 3=水 4=木 5=光 6=闇; 有利関係は GameBattleCal.GetElementRate)
/// </summary>
public class XDefine
{
	public enum GameElementType
	{
		ELEMENT_TYPE_GROUND = 2,
		ELEMENT_TYPE_WATER = 3,
		ELEMENT_TYPE_THUNDER = 4,
		ELEMENT_TYPE_LIGHT = 5,
		ELEMENT_TYPE_DARK = 6,
	}
}

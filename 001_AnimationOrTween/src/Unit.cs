/// <summary>
/// ユニット画像の種類 (MasterJobImageModel.type: 1 は通常)
/// </summary>
public class Unit
{
	public enum BOSS_TYPE
	{
		BOSS_1 = 2,
		BOSS_2 = 3,
	}
}

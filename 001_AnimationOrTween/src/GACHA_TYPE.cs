/// <summary>
/// ガチャ画面を開くタブ (GachaController.DataLoad)
/// </summary>
public static class GACHA_TYPE
{
	public const int FORNTLINE = InfoGachaType.CHARACTOR;
}

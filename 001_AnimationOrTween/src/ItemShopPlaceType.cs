/// <summary>
/// Integer codes for where an item shop sits; None is 0.
/// </summary>
public static class ItemShopPlaceType
{
	public const int None = 0;
	public const int Normal = 1;	// 通常
	public const int CasinoTrade = 2;   // カジノ景品交換
	public const int CasinoChipTrade = 3;	// カジノ交換所
}

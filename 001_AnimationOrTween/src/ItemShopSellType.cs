public static class ItemShopSellType
{
	/// <summary>
	/// Zero means no purchase limit; the other values name the period of a one-time purchase.
	/// </summary>
	public const int Infinite = 0;	// 無限に購入可能
	public const int Daily = 1;		// 1日1回のみ購入可能
	public const int Monthly = 2;	// 1ヶ月に1回のみ購入可能
	public const int Year = 3;		// 1年に1回のみ購入可能
}

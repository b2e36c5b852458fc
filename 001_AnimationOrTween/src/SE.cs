/// <summary>
/// SE番号
/// </summary>
public static class SE
{
	// カードを配る (CasinoPokerServeAction と同じ)
	public const int SE704 = 15;
}

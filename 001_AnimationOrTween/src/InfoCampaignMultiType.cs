/// <summary>
/// 倍率の種類
/// </summary>
public static class InfoCampaignMultiType
{
	/// <summary>
	/// Numbering starts at 1; a new kind takes the next value.
	/// </summary>
	public const int ComposeRate = 1;       //合成女神ガチャ爆率
}

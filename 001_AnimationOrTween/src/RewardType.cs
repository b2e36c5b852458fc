/// <summary>
/// 報酬タイプ
/// </summary>
public static class RewardType
{
	public const int item		= 1; // アイテム
	public const int gold 		= 2; // ゴールド
	/// <summary>
	/// The comments say payCoin and payCoin2 are separate currencies. They are not interchangeable
	/// values of one currency.
	/// </summary>
	public const int payCoin	= 3; // 宝石 / QUAMEFEN : 有償コイン
	public const int payCoin2	= 4; // 宝石 / QUAMEFEN : 無償コイン
	public const int unit		= 5; // ユニット
	public const int coin		= 6; // コイン
	public const int medal		= 7; // メダル
	public const int frendPoint	= 8; // フレンドポイント

	/**
	 * JINCLE用
	 */
	public const int payCoinGold= 11; // 宝石 / QUAMEFEN : 無償コイン
}

/*
 * Groups gacha integer codes: InfoGachaPeriodType says how often a gacha period repeats, and
 * InfoGachaType lists gacha kinds plus tab aliases that reuse those kinds' values.
 */
using UnityEngine;

/// <summary>
/// ガチャ期間タイプ
/// </summary>
public static class InfoGachaPeriodType
{
	public const int Infinite = 0;		//無制限
	public const int Daily = 1;			//毎日
	public const int Monthly = 2;		//毎月
	public const int Year = 3;			//毎年
}

/// <summary>
/// ガチャ情報タイプ
/// </summary>
public static class InfoGachaType
{
	public const int Other = 0;			//その他
	public const int Gold = 1;			//ゴールドガチャ
	public const int NewCoin = 2;		//コインガチャ(NEW)
	public const int PayCoin = 3;		//コインガチャ（有償）
	public const int Ticket = 4;		//チケットガチャ
	public const int SpecialTicket = 5; //スペシャルチケットガチャ
    public const int Coin = 6;          //コインガチャ（無償）
    /// <summary>
    /// Value 7 is skipped, so FrindPoint follows Coin with 8.
    /// </summary>
    public const int FrindPoint = 8;    //ふれンドガチャ
    // GachaTopAction のタブとその一覧: キャラ=コイン(NEW)、ウーバー=チケット、フレンド=フレンドポイント
    public const int CHARACTOR = NewCoin;
    public const int PRICE = PayCoin;
    public const int KNIGHT = Coin;
    public const int UBER = Ticket;
    public const int SPECIAL = SpecialTicket;
    public const int FRIEND = FrindPoint;
    public const int SCOUT = Gold;
    /// <summary>
    /// From here the values are new rather than aliases, continuing after 8.
    /// </summary>
    public const int PREMIUM = 9;
    public const int XFES = 10;
    public const int PICKUP = 11;
    public const int MAGIC = 12;
}

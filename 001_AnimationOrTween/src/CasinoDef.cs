using UnityEngine;
using UnityEngine.SocialPlatforms;

/// <summary>
/// ポーカーのカード変更処理種別
/// </summary>
public static class CasinoPokerCardChangeType
{
    /// <summary>
    /// Tells the card-change handling which phase triggered it.
    /// </summary>
    public const int Normal = 0; //通常時の変更
    public const int Result = 1; //リザルト時の変更
    public const int Start = 2; //プレイ開始時の変更
    public const int ReStart = 3; //リスタート時の変更
}

/// <summary>
/// ハイアンドロウのカード変更処理種別
/// </summary>
public static class CasinoHiLowCardChangeType
{
    /// <summary>
    /// Same numbering as the poker phases, without ReStart.
    /// </summary>
    public const int Normal = 0; 	//通常時の変更
    public const int Result = 1; 	//リザルト時の変更
    public const int Start = 2; 	//プレイ開始時の変更
}

/// <summary>
/// ポーカー役種別
/// </summary>
public static class CasinoPokerType
{
    /// <summary>
    /// Numbered by hand strength: 1 is the strongest and NoPare (11) the weakest.
    /// </summary>
    public const int RoyalStraightFlush = 1; //ロイヤルストレートフラッシュ
    public const int FiveCard = 2; //ファイブカード
    public const int StraightFlush = 3; //ストレートフラッシュ
    public const int FourCard = 4; //フォーカード
    public const int FullHouse = 5; //フルハウス
    public const int Flush = 6; //フラッシュ
    public const int Straight = 7; //ストレート
    public const int ThreeCard = 8; //スリーカード
    public const int TwoPare = 9; //ツーペア
    public const int OnePare = 10; //ワンペア
    public const int NoPare = 11; //ノーペア
}

/// <summary>
/// カジノ倍率 情報マスタインデックス
/// </summary>
public static class CasinoRoleType
{
    /// <summary>
    /// Index into the casino multiplier master; None (0) selects no entry.
    /// </summary>
    public const int None = 0;
    public const int Poker = 1;
}

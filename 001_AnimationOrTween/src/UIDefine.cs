using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// UIフッターメニュー種別.
/// </summary>
public static class FooterType
{
    /// <summary>
    /// -1 keeps the current tab; the real tabs are numbered from 0.
    /// </summary>
    public const int NoChange = -1; //現状維持

    public const int Home = 0;      //ホーム
    public const int Unit = 1;      //ユニット
    public const int Compose = 2;   //合成
    public const int Shop = 3;      //ショップ
    public const int Gacha = 4;     //ガチャ
    public const int Other = 5;     //メニュー
}

/// <summary>
/// ガチャ情報
/// </summary>
public static class GachaTopType
{
    /// <summary>
    /// Values are 1, 2 and 4, not consecutive, and differ from InfoGachaType for the same kinds.
    /// </summary>
    public const int FriendPoint = 1;   //フレンドポイントガチャ
    public const int Coin = 2;          //コインガチャ
    public const int Ticket = 4;        //チケットガチャ
}

/// <summary>
/// 画面ごとのUI表示深度定義
/// </summary>
public static class GameUIDefine
{
    //表示深度定義
    public const int DepthWebView = 30000;          //WebView
    /// <summary>
    /// A higher depth draws in front, so maintenance (8000) covers every warning window.
    /// </summary>
    public const int DepthMaintenanceWindow = 8000; //メンテナンスウィンドウ
    /// <summary>
    /// Above the normal warning window (7000) but below maintenance.
    /// </summary>
    public const int DepthWarningWindowUp = 7500;   //最前面警告ウィンドウ
    //--INSERT LINE-↑
    public const int DepthMissionWindow = 7100;     //ミッションウィンドウ
    public const int DepthWarningWindow = 7000;     //警告ウィンドウ
    public const int DepthEquipAutoWindow = 5500;   //装備自動装着確認ウィンドウ
    public const int DepthEquipInfo = 2500;         //装備情報ウィンドウ
    /// <summary>
    /// 1205 puts purchase confirmation over the unit detail at 1005.
    /// </summary>
    public const int DepthItemConfirm = 1205;       //アイテム購入ウィンドウ
    public const int DepthUnitDetail = 1005;        //ユニット詳細ウィンドウ
    /// <summary>
    /// Out of order: 450 sits below the arena confirm at 905.
    /// </summary>
    public const int DepthReleaseWorldWindow = 450; //ワールクリア解放ウィンドウ
    public const int DepthArenaConfirm = 905;       //アリーナ確認ウィンドウ

    //その他
    public const int AbsoluteDungeonList = 50;      //ダンジョンリストで使用する絶対値

    //ボタンスプライト
    public const string SpriteButtonOn = "btn_01_on";
    /// <summary>
    /// Sprite names must match the sprite assets exactly.
    /// </summary>
    public const string SpriteButtonOff = "btn_01_off";
    public const string SpriteListButtonOn = "common_list_btn_on"; // リスト系ボタンで使用するスプライト
    public const string SpriteListButtonOff = "common_list_btn";
    public const string SpriteQuestButtonOn = "common_btn_04"; // クエスト画面のONボタンスプライト
    public const string SpriteQuestButtonOff = "common_btn_01"; // クエスト画面のOFFボタンスプライト

    //BPボタンスプライト
    public const string SpriteBpOn = "header_bp_on";    // ON
    public const string SpriteBpOff = "header_bp_off";  // OFF
    public const string SpriteBpOver = "header_bp_over";// OVER

    //ショップアイテムアイコン
    public const int SpriteIconFp = 45;         //フレンドポイント
    public const int SpriteIconGold = 46;       //ゴールド
    public const int SpriteIconPayCoin = 47;    //マジックコイン（有償）
    public const int SpriteIconUnit = 48;       //ユニット
    public const int SpriteIconMedal = 49;      //メダル
    public const int SpriteIconCasinoCoin = 50; //コイン（無償）
    public const int SpriteIconTicket = 39;     // チケット
}

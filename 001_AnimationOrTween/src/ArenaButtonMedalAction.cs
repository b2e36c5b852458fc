/*
 * Shows one arena medal trade entry as a list button, using the item or unit prefab depending on
 * the trade, and lets the user start that trade from it. Generate creates the prefab, attaches
 * this component, stores the trade with Setting and calls UpdateUI. Both the UI tint and Action
 * rely on isEnableTrade, which checks the sale window and the per-period trade count, and they
 * also compare the user's medal total with the price. A tap that passes both checks hands the
 * trade to ArenaController.TradeConfirm, which runs as a coroutine on GameCore.
 */
using System;
using UnityEngine;

/// <summary>
/// アリーナメダル交換対象
/// </summary>
public class ArenaButtonMedalAction : CommonObjectAction {
  [SerializeField]
  int unitPosX = -230;
  [SerializeField]
  int unitPosY = 0;

  MasterArenaTradeMedalModel trade;
  Color listColor = Color.white;

  /// <summary>
  /// 作成
  /// </summary>
  /// <param name="parent">親オブジェクト</param>
  /// <param name="trade">交換情報</param>
  public static GameObject Generate (GameObject parent, MasterArenaTradeMedalModel trade) {
    // If a trade is both item and unit, the unit prefab wins because it is assigned second. If it
    // is neither, nothing is created and null is returned.
    GameObject result = null;
    if (trade.isItem) {
      result = GameView.CreateParts ("Arena/ButtonTradeItem", parent);
    }
    if (trade.isUnit) {
      result = GameView.CreateParts ("Arena/ButtonTradeUnit", parent);
    }

    if (result == null) {
      return null;
    }
    result.AddComponent<ArenaButtonMedalAction> ();
    result.GetComponent<ArenaButtonMedalAction> ().Setting (trade);
    result.GetComponent<ArenaButtonMedalAction> ().UpdateUI ();

    return result;
  }

  /// <summary>
  /// 初期セッティング
  /// </summary>
  /// <param name="trade">Trade.</param>
  public void Setting(MasterArenaTradeMedalModel trade){
    this.trade = trade;
  }

  public override int margin {
    get { return 20; }
  }
  public override int topHideY {
    get { return 768; }
  }
  int rank {
    get { return UserModel.myUser.arenaBattleRank; }
  }

  /// <summary>
  /// UIを更新する
  /// </summary>
  public void UpdateUI() {
    if (trade.isItem) {
      UpdateItemUI ();
    } else if (trade.isUnit) {
      UpdateUnitUI ();
    }
  }

  string GetEndDateText(string end_time){
    // Returns a yellow limited-time notice only when the end time is in the future and less than
    // 2592000 seconds (30 days) away. For example, an end 86400 seconds ahead gets the notice,
    // while one 40 days ahead gets an empty string.
    string result = string.Empty;
    int number = XDate.GetUnixTime(end_time) - XDate.NowUnixTime;
    if (number > 0 && number < 2592000) {
      result = "[ffff00]" + "期間限定！ " + "残り" + XDate.GetTimeLeftText (XDate.GetUnixTime(end_time)) + "[-]";
    }
    return result;
  }

  /// <summary>
  /// アイテムのUI更新
  /// </summary>
  public void UpdateItemUI() {

    CustomGameObject.FindChild (gameObject, "Name").GetComponent<UILabel> ().text = CustomString.ToBlack (trade.masterItem.name);
    CustomGameObject.FindChild (gameObject, "Detail").GetComponent<UILabel> ().text = trade.sellDetailLabel;
    trade.masterItem.ChangeSprite (CustomGameObject.FindChild (gameObject, "Icon").GetComponent<UISprite> ());
    // The price is coloured red when the user's arena medals are below it.
    CustomGameObject.FindChild (gameObject, "Gold").GetComponent<UILabel> ().text = UserModel.myUser.arenaMedal < trade.sellValue ? "[FF0000]" + trade.sellValue.ToString () + "[-]" : trade.sellValue.ToString ();
    CustomGameObject.FindChild (gameObject, "Count").GetComponent<UILabel> ().text = CustomString.ToBlack("(所持数 "+ trade.masterItem.haveCount + ")");

    //End情報
    if (GetEndDateText (trade.endDate) != string.Empty) {
      CustomGameObject.FindChild (gameObject, "EndInfo").SetActive (true);
      CustomGameObject.FindChild (gameObject, "EndInfo/Text").GetComponent<UILabel> ().text = GetEndDateText (trade.endDate);
    } else {
      CustomGameObject.FindChild (gameObject, "EndInfo").SetActive (false);
    }

    GameView.UpdateButtonAction(gameObject, new GameCore.Callback(Action), 1);

    //UI関係非話雑なるアイテム
    if (trade.masterItem.isShowRare) {
      CustomGameObject.FindChild (gameObject, "Rank").GetComponent<UISprite> ().spriteName = trade.masterItem.rareSpriteName;
    } else {
      CustomGameObject.FindChild (gameObject, "Rank").GetComponent<UISprite> ().gameObject.SetActive (false);
    }

    //属性
    CustomGameObject.FindChild(gameObject, "Element").GetComponent<UISprite>().spriteName = trade.masterItem.ElementSpriteName();


    //あるかないか
    if (isEnableTrade()) {
      GameView.UpdateAllColor (gameObject, Color.white, false);
    } else {
      GameView.UpdateAllColor (gameObject, Color.gray, false);
    }
  }

  /// <summary>
  /// ユニットのUI更新
  /// </summary>
  public void UpdateUnitUI(){

    // Unit entries show a doll at unitPosX/unitPosY and blank the rank, St1 and count fields that
    // item entries fill.
    GameObject doll = MasterUnitArenaMedalDollAction.Create (gameObject, trade.masterUnit, unitPosX, unitPosY );
    CustomGameObject.FindChild (gameObject, "Name").GetComponent<UILabel>().text = CustomString.ToBlack (trade.masterUnit.name);
    CustomGameObject.FindChild (gameObject, "Rank").GetComponent<UISprite>().spriteName = string.Empty;
    CustomGameObject.FindChild (gameObject, "St1").GetComponent<UILabel> ().text = string.Empty;
    CustomGameObject.FindChild (gameObject, "Detail").GetComponent<UILabel> ().text = trade.sellDetailLabel;
    CustomGameObject.FindChild (gameObject, "Gold").GetComponent<UILabel> ().text = UserModel.myUser.arenaMedal < trade.sellValue ? "[FF0000]" + trade.sellValue.ToString () + "[-]" : trade.sellValue.ToString ();
    CustomGameObject.FindChild (gameObject, "Count").GetComponent<UILabel> ().text = string.Empty;

    //End情報
    if (GetEndDateText (trade.endDate) != string.Empty) {
      CustomGameObject.FindChild (gameObject, "EndInfo").SetActive (true);
      CustomGameObject.FindChild (gameObject, "EndInfo/Text").GetComponent<UILabel> ().text = GetEndDateText (trade.endDate);
    } else {
      CustomGameObject.FindChild (gameObject, "EndInfo").SetActive (false);
    }
    GameView.UpdateButtonAction(gameObject, new GameCore.Callback(Action), 1);

    //あるかないか
    if (isEnableTrade()) {
      GameView.UpdateAllColor (gameObject, Color.white, false);
    } else {
      GameView.UpdateAllColor (gameObject, Color.gray, false);
    }
  }

  // ***************************************************
  // ボタンアクション
  // ***************************************************
  /// <summary>
  /// 交換アクション
  /// </summary>
  public void Action() {
    // 交換可能回数チェック

    if (!isEnableTrade()) {
      WarningAction.Create("交換", "交換上限に達しました。\nこれ以上交換できません。", 220);
      return;
    }

    // 所持金超えたのでエラー
    if (UserModel.myUser.arenaMedal < trade.sellValue) {
      // Too few medals ends here without a message; the red price set by UpdateUI is the only cue.
      return;
    }
    //リスト表示
    GameCore.instance.StartCoroutine (GameCore.instance.LoadC<ArenaController> ().TradeConfirm (trade));
  }

  /// <summary>
  /// Returns false outside the sale window and true when the trade has no count limit. Otherwise it
  /// counts this trade as one, adds the stored count when the period still applies, and fails once
  /// that total exceeds sellCount.
  /// </summary>
  bool isEnableTrade(){
    bool result = true;

    //交換済み回数取得
    //期限制限
    if (!trade.checkEnableSell) {
      return false;
    }

    //回数制限
    if (!trade.isCheckSellCount ()) {
      return result;
    }

    // Starts at 1 for the trade being attempted.
    int haveNum = 1;

    UserArenaTradeMedalModel userTrade = UserArenaTradeMedalModel.Find (p => p.masterArenaTradeMedalId == trade.id);
    if (userTrade != null) {
      // The time from today's midnight to the stored last trade date decides whether the stored
      // count still applies.
      System.DateTime now = System.DateTime.Now;
      //現在の時間の始まり
      now = now.Date;

      //残り時間
      TimeSpan t = userTrade.lastDateDateTime - now;
            
      int remainNum = 0;
      //無制限
      if (trade.sellType == 0) {

        //一日ごと
      } else if (trade.sellType == 1) {
        // This is the whole days from today's midnight to lastDate, truncated. For example, a
        // lastDate at 10:00 today gives 0.41 days, so remainNum is 0 and the stored count is
        // added.
        remainNum = (int)t.TotalDays;
        //月毎
      } else if (trade.sellType == 2) {
        if (t.TotalDays <= 0) {
          // The month difference is used only when lastDate is at or before today's midnight;
          // otherwise remainNum stays 0 and the stored count is added.
          remainNum = userTrade.lastDateDateTime.Month - now.Month;
        }
        //年ごと
      } else if (trade.sellType == 3) {
        if (t.TotalDays <= 0) {
          remainNum = userTrade.lastDateDateTime.Year - now.Year;
        }
      }

      //リミット状態ならってことだからカウントはそのままプラスする
      if (remainNum <= 0) {
        haveNum += userTrade.Count;
      }
      //現在交換回数の方がリミットを超えたか
      if (haveNum > trade.sellCount) {

        // Example: sellCount 3 with a stored Count of 3 in the current period gives haveNum 4, so
        // the trade is refused.
        result = false;
      }
    }
    return result;
  }

  /// <summary>
  /// リストの色を設定する
  /// </summary>
  /// <returns>The active color.</returns>
  public override Color activeColor{
    // listColor starts white and is not reassigned in this class.
    get {
      return listColor;
    }
  }
}

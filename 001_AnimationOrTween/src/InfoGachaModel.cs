/*
 * Describes each gacha entry, parsed from JSON, and works out from it and the current user's
 * balances whether a single or ten-draw pull can go ahead. Set fills a static list, and Find and
 * FindAll search it; parentInfoGacha searches that same list too. The draw checks and the dialog
 * texts read the user's money, coin, pay coin, friend points or held items from UserModel.myUser
 * or UserItemModel, chosen by type. They read the past draw count from the UserGachaModel entry
 * whose infoGachaId matches this id. Those stores have to be loaded before these getters mean
 * anything.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// インフォガチャテーブルモデル.
/// </summary>
public class InfoGachaModel : CommonModel
{
  /// <summary>
  /// constructor.
  /// </summary>
  /// <param name="jsonString">JSONObject</param>
  public InfoGachaModel(object jsonString)
  {
    this.jsonObject = new JsonObject(jsonString);
  }

  static List<InfoGachaModel> list = new List<InfoGachaModel>();
  public static InfoGachaModel Find(Predicate<InfoGachaModel> match)
  {
    return list.Find(match);
  }

  public static List<InfoGachaModel> FindAll(Predicate<InfoGachaModel> match)
  {
    return list.FindAll(match);
  }

  /// <summary>
  /// Swaps in a brand-new list rather than clearing the old one, so a list returned earlier by
  /// FindAll keeps the old entries.
  /// </summary>
  public static void Set(object jsonString)
  {
    list = new List<InfoGachaModel>();
    var json = new JsonObject(jsonString);
    if (json == null) return;
    var list_ = json.GetList();
    for (int i=0; i<list_.Count; i++)
    {
      list.Add(new InfoGachaModel(list_[i]));
    }
  }

  /// <summary>
  /// ガチャタイプ.
  /// </summary>
  /// <value>The type.</value>
  /// 1:ゲーム内通貨ガチャ
  /// 2:魔王石ガチャ
  /// 3:有償魔王石ガチャ
  /// 4:レアガチャ（A）
  /// 5:レアガチャ（B）
  /// 6:フレンド召喚ガチャ
  /// 7:一般番外ガチャ
  /// 8:フレンドポイントガチャ
  /// 9:剣魄ガチャ
  public int type
  {
    get
    {
      return this.jsonObject.GetInt ("type");
    }
  }

  /// <summary>
  /// 親ガチャID
  /// </summary>
  public int parentId
  {
    get
    {
      return this.jsonObject.GetInt ("parent_id");
    }
  }

  /// <summary>
  /// アイテムID.
  /// </summary>
  /// <value>The item identifier.</value>
  public int itemId
  {
    get
    {
      return this.jsonObject.GetInt ("item_id");
    }
  }

  /// <summary>
  /// 消費コスト.
  /// </summary>
  /// <value>The consume.</value>
  public int consume
  {
    get
    {
      return this.jsonObject.GetInt ("consume");
    }
  }

  /// <summary>
  /// 購入（実行）可能回数.
  /// </summary>
  /// <value>The count.</value>
  public int count
  {
    get
    {
      return this.jsonObject.GetInt ("count");
    }
  }

  /// <summary>
  /// 優先度.
  /// </summary>
  /// <value>The priority.</value>
  public int priority
  {
    get
    {
      return this.jsonObject.GetInt ("priority");
    }
  }

  /// <summary>
  /// まとめ回数加算数
  /// </summary>
  public int multiAddCount
  {
    get
    {
      return this.jsonObject.GetInt ("multi_add_count");
    }
  }

  /// <summary>
  /// 開始日時.
  /// </summary>
  /// <value>The start date.</value>
  public string startDate
  {
    get
    {
      return this.jsonObject.GetString ("start_date");
    }
  }

  /// <summary>
  /// 終了日時.
  /// </summary>
  /// <value>The end date.</value>
  public string endDate
  {
    get
    {
      return this.jsonObject.GetString ("end_date");
    }
  }

  /// <summary>
  /// ガチャ回数期間
  /// </summary>
  public int periodType
  {
    get { return this.jsonObject.GetInt("period_type"); }
  }

  /// <summary>
  /// 最低保証タイプ
  /// </summary>
  public int giftType
  {
    get { return this.jsonObject.GetInt("gift_type"); }
  }

  /// <summary>
  /// 1回ガチャボタン押下時の表示メッセージ詳細
  /// </summary>
  public string warningSingleDetail
  {
    // Builds the confirm text in three parts: the cost line for this currency, a shortfall line if
    // the balance is too low, then the draw-limit lines for limited gachas. Types 7 and 9 get no
    // cost line at all.
    get
    {
      var str = string.Empty;
      if (this.type == 1)
      {
        str += "ゴールド[FFFF00] [b]" + this.consume + "[/b] [-]G で1回ガチャします\n\n";
        // The shortfall is consume minus the balance, so with consume 300 and gameMoney 120 the
        // text reads "180G不足しています".
        if (!this.checkConsume) str += "\n[FF0000]" + (this.consume - UserModel.myUser.gameMoney) + "G不足しています[-]\n";
      }
      else if (this.type == 2)
      {
        str += "魔王石[FFFF00] [b]" + this.consume + "[/b] [-]個 で1回ガチャします\n\n";
        if (!this.checkConsume) str += "\n[FF0000]" + (this.consume - UserModel.myUser.gameCoin) + "個不足しています[-]\n";
      }
      if (this.type == 3)
      {
        str += "有償魔王石[FFFF00] [b]" + this.consume + "[/b] [-]個 で1回ガチャします\n\n";
        if (!this.checkConsume) str += "\n[FF0000]" + (this.consume - UserModel.myUser.gamePayCoin) + "個不足しています[-]\n";
      }
      if (this.type == 4 || this.type == 5)
      {
        // Ticket gachas take their label from the MasterItemModel entry for itemId. Their
        // shortfall line has no number in it.
        str += MasterItemModel.Find (x => x.id == this.itemId).name + "[FFFF00] [b]" + this.consume + "[/b] [-]枚 で1回ガチャします\n\n";
        if (!this.checkConsume) str += "\n[FF0000]チケットが足りません！[-]\n";
      }
      if (this.type == 6)
      {
        str += "魔金貨[FFFF00] [b]" + this.consume + "[/b] [-]枚 で1回ガチャします\n\n";
        if (!this.checkConsume) str += "\n[FF0000]" + (this.consume - UserModel.myUser.gamePoint) + "枚不足しています[-]\n";
      }
      if (this.type == 8)
      {
        str += "フレンドポイント[FFFF00] [b]" + this.consume + "[/b] [-]" + " で1回ガチャします\n\n";
        if (!this.checkConsume) str += "\n[FF0000]" + (this.consume - UserModel.myUser.frinedPoint) + "不足しています[-]\n";
      }
      // For limited gachas, the PeriodTypeName prefix and the limit come first, then the draws
      // left. With no UserGachaModel record, the full count is shown as left.
      if (!this.isInfiniteGacha)
      {
        str += this.PeriodTypeName + this.count + "回ガチャできます\n";
        if (this.userGacha != null)
        {
          // Blocked once the used count reaches the limit. With count 5 and 3 used, it reads "あと
          // 2回"; with 5 used, it shows the limit message.
          if (this.count <= this.userGacha.count) str += "[FFFF00]上限に達しており、回せません[-]";
          else str += "あと " + (this.count - this.userGacha.count) + "回ガチャできます";
        }
        else
        {
          str += "あと " + this.count + "回ガチャできます";
        }
      }
      return str;
    }
  }

  /// <summary>
  /// 10連ガチャボタン押下時の表示メッセージ詳細
  /// </summary>
  public string warningMultiDetail
  {
    get
    {
      var str = string.Empty;
      // This local is the ten-draw cost and hides the count property inside this getter; the draw
      // limit is read as this.count. With consume 300 it is 3000.
      var count = this.consume * 10;
      if (this.type == 1)
      {
        str += "ゴールド[FFFF00] [b]" + count + "[/b] [-]G で10連ガチャします\n\n";
        // The bonus-draw line shows only when multiAddCount is positive. The bonus draws do not
        // count in the limit check below.
        if (multiAddCount > 0) str += "[b]" + this.multiAddCount + "[/b] 回おまけ付き！" + "\n\n";
        if (!this.checkMultiConsume) str += "\n[FF0000]" + (count - UserModel.myUser.gameMoney) + "G不足しています[-]\n";
      }
      else if (this.type == 2)
      {
        str += "魔王石[FFFF00] [b]" + count + "[/b] [-]個 で10連ガチャします\n\n";
        if (multiAddCount > 0) str += "[b]" + this.multiAddCount + "[/b] 回おまけ付き！" + "\n\n";
        if (!this.checkMultiConsume) str += "\n[FF0000]" + (count - UserModel.myUser.gameCoin) + "個不足しています[-]\n";
      }
      if (this.type == 3)
      {
        str += "有償魔王石[FFFF00] [b]" + count + "[/b] [-]個 で10連ガチャします\n\n";
        if (multiAddCount > 0) str += "[b]" + this.multiAddCount + "[/b] 回おまけ付き！" + "\n\n";
        if (!this.checkMultiConsume) str += "\n[FF0000]" + (count - UserModel.myUser.gamePayCoin) + "個不足しています[-]\n";
      }
      if (this.type == 4 || this.type == 5)
      {
        str += MasterItemModel.Find (x => x.id == this.itemId).name + "[FFFF00] [b]" + count + "[/b] [-]枚 で10連ガチャします\n\n";
        if (multiAddCount > 0) str += "[b]" + this.multiAddCount + "[/b] 回おまけ付き！" + "\n\n";
        // Unlike the single-draw text, the ticket shortfall here is a number, worked out from the
        // held count of itemId.
        if (!this.checkMultiConsume) str += "\n[FF0000]" + (count - UserItemModel.GetItemsCount(this.itemId)) + "枚不足しています[-]\n";
      }
      if (this.type == 6)
      {
        str += "魔金貨[FFFF00] [b]" + count + "[/b] [-]枚 で10連ガチャします\n\n";
        if (multiAddCount > 0) str += "[b]" + this.multiAddCount + "[/b] 回おまけ付き！" + "\n\n";
        if (!this.checkMultiConsume) str += "\n[FF0000]" + (count - UserModel.myUser.gamePoint) + "枚不足しています[-]\n";
      }
      if (this.type == 8)
      {
        str += "フレンドポイント[FFFF00] [b]" + count + "[/b] [-]" + " で10連ガチャします\n\n";
        if (multiAddCount > 0) str += "[b]" + this.multiAddCount + "[/b] 回おまけ付き！" + "\n\n";
        if (!this.checkMultiConsume) str += "\n[FF0000]" + (count - UserModel.myUser.frinedPoint) + "不足しています[-]\n";
      }
      if (!this.isInfiniteGacha)
      {
        str += this.PeriodTypeName + this.count + "回ガチャできます\n";
        if (this.userGacha != null)
        {
          // Ten draws need ten slots, so it is blocked when count is at most used + 9. With limit
          // 15, 6 used gives 15 <= 15, which is blocked; 5 used gives "あと 10回".
          if (this.count <= this.userGacha.count + 10 - 1) str += "[FFFF00]上限に達してしまうため、回せません[-]";
          else str += "あと " + (this.count - this.userGacha.count) + "回ガチャできます";
        }
        else
        {
          str += "あと " + this.count + "回ガチャできます";
        }
      }
      return str;
    }
  }

  /// <summary>
  /// ガチャ無制限かのチェック
  /// </summary>
  public bool isInfiniteGacha
  {
    // A count of zero or less means no limit, and the limit text is then left out of both dialogs.
    get { return this.count <= 0; }
  }

  /// <summary>
  /// 回数期間の表示名
  /// </summary>
  public string PeriodTypeName
  {
    get
    {
      // Each name ends in a space because it is joined directly in front of the limit number. Any
      // unlisted periodType adds nothing.
      switch (this.periodType)
      {
          case 1:
            return "1日 ";
          case 2:
            return "1月 ";
          case 3:
            return "1年 ";
          case 0:
            return "全期間 ";
          default:
            return String.Empty;
      }
    }
  }

  /// <summary>
  /// 1回分ガチャ可能回数かのチェック
  /// </summary>
  public bool checkCount
  {
    get
    {
      // Passes when there is no usage record yet or the gacha has no limit. Otherwise at least one
      // draw must be left.
      if (this.userGacha == null || this.isInfiniteGacha) return true;
      return this.count > this.userGacha.count;
    }
  }

  /// <summary>
  /// 10回まとめてガチャ可能回数かのチェック
  /// </summary>
  public bool checkMultiCount
  {
    get
    {
      if (this.userGacha == null || this.isInfiniteGacha) return true;
      // count > used + 9 is the same as needing ten free draws: with limit 15, 5 used passes and 6
      // used fails.
      return this.count > this.userGacha.count + 9;
    }
  }

  /// <summary>
  /// 保有通貨、アイテム個数チェック
  /// </summary>
  public bool checkConsume
  {
    get
    {
      // Compares the balance for this type with one draw's consume. Type 4 and 5 tickets are
      // counted from UserItemModel by itemId.
      if (this.type == 1) return UserModel.myUser.gameMoney >= this.consume;
      if (this.type == 2) return UserModel.myUser.gameCoin >= this.consume;
      if (this.type == 3) return UserModel.myUser.gamePayCoin >= this.consume;
      if (this.type == 4 || this.type == 5) return UserItemModel.GetItemsCount(this.itemId) >= this.consume;
      if (this.type == 6) return UserModel.myUser.gamePoint >= this.consume;
      if (this.type == 8) return UserModel.myUser.frinedPoint >= this.consume;
      // Types 7, 9 and any other unlisted type have no currency check here, so they always fail
      // it.
      return false;
    }
  }

  /// <summary>
  /// 保有通貨、アイテム個数のチェック（10回まとめて）
  /// </summary>
  public bool checkMultiConsume
  {
    get
    {
      // The same mapping as checkConsume, against ten times consume. With consume 300, 2999 coins
      // fail and 3000 pass.
      if (this.type == 1) return UserModel.myUser.gameMoney >= this.consume * 10;
      if (this.type == 2) return UserModel.myUser.gameCoin >= this.consume * 10;
      if (this.type == 3) return UserModel.myUser.gamePayCoin >= this.consume * 10;
      if (this.type == 4 || this.type == 5) return UserItemModel.GetItemsCount(this.itemId) >= this.consume * 10;
      if (this.type == 6) return UserModel.myUser.gamePoint >= this.consume * 10;
      if (this.type == 8) return UserModel.myUser.frinedPoint >= this.consume * 10;
      return false;
    }
  }

  /// <summary>
  /// 単発ガチャ引ける回数かどうか
  /// </summary>
  /// <value><c>true</c> if is draw for count; otherwise, <c>false</c>.</value>
  public bool isDrawForCount
  {
    get
    {
      // Only a count of exactly zero skips the limit here, while isInfiniteGacha treats any count
      // of zero or less as unlimited. A negative count with a usage record therefore gives false
      // here.
      if (this.count == 0) return true; //通貨が切れるまで回せる
      if (this.userGacha == null) return true;
      return this.count >= this.userGacha.count + 1;
    }
  }

  /// <summary>
  /// 10連ガチャ引ける回数かどうか
  /// </summary>
  /// <value><c>true</c> if is draw for multi count; otherwise, <c>false</c>.</value>
  public bool isDrawForMultiCount
  {
    get
    {
      if (this.count == 0) return true; //通貨が切れるまで回せる
      if (this.userGacha == null) return true;
      // Gives the same result as checkMultiCount when count is positive. With limit 15, 5 used
      // gives 15 >= 15, which is true.
      return this.count >= this.userGacha.count + 10;
    }
  }

  /// <summary>
  /// ガチャUI情報取得
  /// </summary>
  public InfoGachaUiModel infoGachaUi
  {
    // Each access runs a fresh linear search and returns null when no UI row is linked to this id.
    get { return InfoGachaUiModel.Find(x => x.infoGachaId == this.id); }
  }

  /// <summary>
  /// ガチャ情報取得（親）
  /// </summary>
  public InfoGachaModel parentInfoGacha
  {
    get { return InfoGachaModel.Find(x => x.id == this.parentId); }
  }

  /// <summary>
  /// ガチャ使用者情報取得
  /// </summary>
  public UserGachaModel userGacha
  {
    // A fresh lookup on every access, and the dialog and check getters call it more than once per
    // evaluation. Null means no usage record, which those getters treat as nothing used.
    get { return UserGachaModel.Find(x => x.infoGachaId == this.id); }
  }

  /// <summary>
  /// 消費タイプ別のアイコンの変更
  /// </summary>
  public void ChangeIconSprite(UISprite sprite)
  {
    if (sprite == null) return;
    // An unlisted type keeps this starting index, so types 7 and 9 get the same icon as type 1.
    var spriteIndex = 46;
    switch (this.type)
    {
      case 1: spriteIndex = 46; // ゴールド
        break;
      case 2:spriteIndex = 47; // 魔王石
        break;
      case 3: spriteIndex = 47; // 有償魔王石
        break;
      case 4: spriteIndex = 39; // Aチケット
        break;
      case 5:  spriteIndex = 39; // Bチケット
        break;
      case 6: spriteIndex = 46; // 魔金貨
        break;
      case 8: spriteIndex = 45; // フレンドポイント
        break;
    }
    // Hands the chosen index to MasterItemModel.ChangeSprite, which sets the picture on the sprite
    // passed in. A null sprite returns earlier with nothing changed.
    MasterItemModel.ChangeSprite (sprite, spriteIndex);
  }

  /// <summary>
  /// 消費タイプ別の名称
  /// </summary>
  public string GetIconCountName()
  {
    // Gives the counter word shown after amounts: "個" for coin types, "P" for friend points, and
    // "枚" for every other type, including unlisted ones.
    switch (this.type)
    {
      case 2:
      case 3:
        return "個";
      case 1:
      case 4:
      case 5:
      case 6:
        return "枚";
      case 8:
        return "P";
      default:
        return "枚";
    }
  }
}

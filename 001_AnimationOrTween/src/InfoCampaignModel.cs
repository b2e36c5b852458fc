using System;
using System.Collections.Generic;

/// <summary>
/// インフォキャンペーンモデル.
/// </summary>
public class InfoCampaignModel : CommonModel
{
  /// <summary>
  /// constructor.
  /// </summary>
  /// <param name="jsonString">JSONObject</param>
  public InfoCampaignModel(object jsonString)
  {
    // The raw row is kept as given; every property below reads its field from it on each access.
    this.jsonObject = new JsonObject(jsonString);
  }

  static List<InfoCampaignModel> list = new List<InfoCampaignModel>();
  public static InfoCampaignModel Find(Predicate<InfoCampaignModel> match)
  {
    return list.Find(match);
  }

  public static List<InfoCampaignModel> FindAll(Predicate<InfoCampaignModel> match)
  {
    return list.FindAll(match);
  }
  /// <summary>
  /// Returns the first open campaign in priority order: world-specific type 11 rows matching the
  /// world id, then global type 10 rows with value 0, then type 14 rows with value 0, which apply
  /// only when the world's type is 1. Returns null when none is open.
  /// </summary>
  public static InfoCampaignModel GetOpenCampaign(int masterWorldId)
  {
    var masterWorld = MasterWorldModel.Find(x => x.id == masterWorldId );
    // This local list shadows the static cache; FindAll returns a new list, so AddRange never
    // changes the cache.
    var list = FindAll(x => x.isOpen && x.type == 11 && x.value == masterWorldId);
    list.AddRange(FindAll(x => x.isOpen && x.type == 10 && x.value == 0));
    list.AddRange(FindAll(x => x.isOpen && x.type == 14 && x.value == 0 && masterWorld.type == MasterWorldModel.DefineType.NORMAL));
    if(list.Count > 0){
      return list[0];
    }
    return null;
  }


  /// <summary>
  /// キャンペーンJSON情報取得.
  /// </summary>
  /// <param name="jsonString">JSON情報</param>
  public static void Set(object jsonString)
  {
    // The cache is replaced before parsing, so a call with no rows leaves it empty rather than
    // keeping the previous rows.
    list = new List<InfoCampaignModel>();
    var json = new JsonObject(jsonString);
    if (json == null) return;
    var list_ = json.GetList();
    for (int i=0; i<list_.Count; i++)
    {
      list.Add(new InfoCampaignModel(list_[i]));
    }
  }

  /// <summary>
  /// キャンペーンタイプ.
  /// </summary>
  /// <value>The type.</value>
  /// 1: ガチャ確率UP
  /// 2: 強化確率UP
  /// 3: 進化確率UP
  /// 4: ガチャ魔王石消費なし
  /// 5: ガチャ高確率UP
  /// 6: ガチャ魔王石消費1/2
  public int type
  {
    get
    {
      return this.jsonObject.GetInt ("type");
    }
  }

  /// <summary>
  /// キャンペーンパラメータ.
  /// </summary>
  /// <value>The value.</value>
  /// ・type:1～4ガチャ値はガチャMasterのinfo_gacha.id
  /// ・type:5ガチャ値は高確率UPされるキャラのcharacter.id
  public int value
  {
    get
    {
      return this.jsonObject.GetInt ("value");
    }
  }

  /// <summary>
  /// キャンペーン詳細.
  /// </summary>
  /// <value>The detail.</value>
  public string detail
  {
    get
    {
      return this.jsonObject.GetString ("detail");
    }
  }

  /// <summary>
  /// メダル獲得量.
  /// </summary>
  /// <value>The stone rate.</value>
  public float stoneRate
  {
    get
    {
      // The server sends a percentage as an integer, so 150 becomes 1.5f.
      return this.jsonObject.GetInt ("stone_rate") / 100f;
    }
  }

  /// <summary>
  /// キャンペーン開始日時.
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
  /// キャンペーン終了日時.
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
  /// アクティブかどうか.
  /// </summary>
  /// <value><c>true</c> if is open; otherwise, <c>false</c>.</value>
  public bool isOpen
  {
    get
    {
      // Compares the raw date strings on every read; nothing is cached here.
      return XDate.IsOpen (this.startDate, this.endDate);
    }
  }
}

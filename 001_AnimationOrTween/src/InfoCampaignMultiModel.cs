using System;
using System.Collections.Generic;

/// <summary>
/// InfoCampaignMultiModel
/// </summary>
public class InfoCampaignMultiModel : CommonModel
{
  /// <summary>
  /// constructor.
  /// </summary>
  /// <param name="jsonString">JSONObject</param>
  public InfoCampaignMultiModel(object jsonString)
  {
    this.jsonObject = new JsonObject(jsonString);
  }

  /// <summary>
  /// This is the shared cache that Set rebuilds and Find and FindAll search.
  /// </summary>
  static List<InfoCampaignMultiModel> list = new List<InfoCampaignMultiModel>();
  public static InfoCampaignMultiModel Find(Predicate<InfoCampaignMultiModel> match)
  {
    return list.Find(match);
  }

  public static List<InfoCampaignMultiModel> FindAll(Predicate<InfoCampaignMultiModel> match)
  {
    return list.FindAll(match);
  }
  /// <summary>
  /// キャンペーンJSON情報取得.
  /// </summary>
  /// <param name="jsonString">JSON情報</param>
  public static void Set(object jsonString)
  {
    // The old rows are dropped before parsing, so this table always mirrors the last payload only.
    list = new List<InfoCampaignMultiModel>();
    var json = new JsonObject(jsonString);
    if (json == null) return;
    var list_ = json.GetList();
    for (int i=0; i<list_.Count; i++)
    {
      list.Add(new InfoCampaignMultiModel(list_[i]));
    }
  }

  /// <summary>
  /// 合成レート向上キャンペーン情報を返す
  /// </summary>
  public static List<InfoCampaignMultiModel> GetComposeRate()
  {
    // Only type 1 rows count, and only while they are inside their date window. Several may be
    // open at once, so callers get them all.
    return InfoCampaignMultiModel.FindAll(x => x.type == 1 && x.isOpen);
  }

  /// <summary>
  /// キャンペーンタイプ.
  /// </summary>
  /// <value>The type.</value>
  /// 1: 合成レート向上[合成率]
  public int type
  {
    get
    {
      return this.jsonObject.GetInt ("type");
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
  /// 開始時刻（UnixTime）.
  /// </summary>
  /// <value>The start date unix time.</value>
  public int startDateUnixTime
  {
    get
    {
      // The conversion runs on every access, so isOpen parses both dates each time it is read.
      return XDate.GetUnixTime (this.startDate);
    }
  }

  /// <summary>
  /// 終了時刻（UnixTime）.
  /// </summary>
  /// <value>The end date unix time.</value>
  public int endDateUnixTime
  {
    get
    {
      return XDate.GetUnixTime (this.endDate);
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
      // Uses the Unix-time overload, unlike InfoCampaignModel, which passes the date strings.
      return XDate.IsOpen (this.startDateUnixTime, this.endDateUnixTime);
    }
  }
}

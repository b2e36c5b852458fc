using System;
using System.Collections.Generic;

/// <summary>
/// フッターメニューモデル.
/// </summary>
public class InfoFooterMenuModel : CommonModel
{
  /// <summary>
  /// constructor.
  /// </summary>
  /// <param name="jsonString">JSONObject</param>
  public InfoFooterMenuModel(object jsonString)
  {
    this.jsonObject = new JsonObject(jsonString);
  }

  static List<InfoFooterMenuModel> list = new List<InfoFooterMenuModel>();
  public static InfoFooterMenuModel Find(Predicate<InfoFooterMenuModel> match)
  {
    return list.Find(match);
  }

  public static List<InfoFooterMenuModel> FindAll(Predicate<InfoFooterMenuModel> match)
  {
    return list.FindAll(match);
  }

  public static void Set(object jsonString)
  {
    // Set replaces the whole cache, so rows from an earlier payload never survive a reload.
    list = new List<InfoFooterMenuModel>();
    var json = new JsonObject(jsonString);
    if (json == null) return;
    var list_ = json.GetList();
    for (int i=0; i<list_.Count; i++)
    {
      list.Add(new InfoFooterMenuModel(list_[i]));
    }
  }

  /// <summary>
  /// フッターメニュータイプ.
  /// </summary>
  /// <value>The type.</value>
  /// 1:ショップ
  /// 2:カンパニー
  /// 3:Twitter
  /// 4:問い合わせ
  /// 5:Facebook
  /// 6:シリアルキー
  public int type
  {
    get
    {
      return this.jsonObject.GetInt ("type");
    }
  }

  /// <summary>
  /// アトラス(UIAtlas)名.
  /// </summary>
  /// <value>The name of the atlas.</value>
  public string atlasName
  {
    get
    {
      return this.jsonObject.GetString ("atlas_name");
    }
  }

  /// <summary>
  /// スプライト画像名.
  /// </summary>
  /// <value>The name of the sprite.</value>
  public string spriteName
  {
    get
    {
      return this.jsonObject.GetString ("sprite_name");
    }
  }

  /// <summary>
  /// 表示開始日時.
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
  /// 表示終了日時.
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
  /// タイプチェック.
  /// </summary>
  /// <returns><c>true</c>, if type was checked, <c>false</c> otherwise.</returns>
  private bool CheckType()
  {
    var type = this.type;
    // Only menu types 1 to 6 are recognised; any other value keeps the entry hidden, whatever its
    // dates.
    if (type >= 1 && type <= 6)
    {
      return true;
    }
    
    return false;
  }
  /// <summary>
  /// アクティブかどうか.
  /// </summary>
  /// <value><c>true</c> if is open; otherwise, <c>false</c>.</value>
  public bool isOpen
  {
    get
    {
      // The type check runs first, so unknown types never reach the date parsing.
      if (!this.CheckType())
      {
        return false;
      }
      return XDate.IsOpen (this.startDateUnixTime, this.endDateUnixTime);
    }
  }

  /// <summary>
  /// Null until first read. After that, the parsed start time is reused for the life of this row.
  /// </summary>
  int? _startDateUnixTime;
  /// <summary>
  /// 開始時刻（UnixTime）.
  /// </summary>
  /// <value>The start date unix time.</value>
  public int startDateUnixTime
  {
    get
    {
      // The parse runs once per row; later changes to the date string would not be seen, since the
      // row is immutable.
      if (!this._startDateUnixTime.HasValue)
      {
        this._startDateUnixTime = XDate.GetUnixTime (this.startDate);
      }
      return this._startDateUnixTime.Value;
    }
  }

  int? _endDateUnixTime;
  /// <summary>
  /// 終了時刻（UnixTime）.
  /// </summary>
  /// <value>The end date unix time.</value>
  public int endDateUnixTime
  {
    get
    {
      if (!this._endDateUnixTime.HasValue)
      {
        this._endDateUnixTime = XDate.GetUnixTime (this.endDate);
      }
      return this._endDateUnixTime.Value;
    }
  }

  /// <summary>
  /// アトラス.
  /// </summary>
  /// <value>The atlas.</value>
  public UIAtlas atlas
  {
    get
    {
      var atlasName = this.atlasName;
      // An empty or missing atlas name yields null instead of trying to load an atlas.
      if (CustomString.IsNullOrEmpty (atlasName))
        return null;
      return GameCore.instance.CreateUIAtlas (atlasName, true);
    }
  }
}

/*
 * Holds the banner rows parsed from JSON in a static list that Set replaces. Opens filters that
 * list by place and by isOpen. isOpen checks that the banner is placed, that its type suits
 * GameDefine.mode, and that the current time is within its dates. atlas and spriteName then give
 * what is needed to draw it.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// ホームバナーモデル.
/// </summary>
public class InfoHomeBannerModel : CommonModel
{
  /// <summary>
  /// constructor.
  /// </summary>
  /// <param name="jsonString">JSONObject</param>
  public InfoHomeBannerModel(object jsonString)
  {
    this.jsonObject = new JsonObject(jsonString);
  }

  static List<InfoHomeBannerModel> list = new List<InfoHomeBannerModel>();
  public static InfoHomeBannerModel Find(Predicate<InfoHomeBannerModel> match)
  {
    return list.Find(match);
  }

  public static List<InfoHomeBannerModel> FindAll(Predicate<InfoHomeBannerModel> match)
  {
    return list.FindAll(match);
  }

  /// <summary>
  /// Returns a new list of open banners for one placeType. The default of 1 is the value
  /// isPlaseHome treats as home, and 2 would pick shop banners.
  /// </summary>
  public static List<InfoHomeBannerModel> Opens(int type = 1)
  {
    return InfoHomeBannerModel.FindAll(x => x.isOpen && x.placeType == type);
  }
  public static void Set(object jsonString)
  {
    list = new List<InfoHomeBannerModel>();
    var json = new JsonObject(jsonString);
    if (json == null) return;
    var list_ = json.GetList();
    for (int i=0; i<list_.Count; i++)
    {
      list.Add(new InfoHomeBannerModel(list_[i]));
    }
  }

  public int mark{ get { return this.jsonObject.GetInt ("mark"); } }
  public int placeType{ get { return this.jsonObject.GetInt ("place_type"); } }
  public int priority{ get { return this.jsonObject.GetInt ("priority"); } }
  public int type{ get { return this.jsonObject.GetInt ("type"); } }
  public string startDate{ get { return this.jsonObject.GetString ("start_date"); } }
  public string endDate{ get { return this.jsonObject.GetString ("end_date"); } }
  public string method{ get { return this.jsonObject.GetString ("method"); } }
  public string param{ get { return this.jsonObject.GetString ("param"); } }

  /// <summary>
  /// アトラス.
  /// </summary>
  /// <value>The atlas.</value>
  public UIAtlas atlas
  {
    get
    {
      // The atlas name is built from mark, so mark 3 loads "banner_3". This is done again on every
      // access, and null comes back when no atlas is found.
      var atlasObj = GameCore.instance.CreateAtlas ("banner_" + this.mark, false);
      if (atlasObj == null)
      {
        return null;
      }
      return atlasObj.GetComponent<UIAtlas> ();
    }
  }

  /// <summary>
  /// アトラス中の画像名.
  /// </summary>
  /// <value>The name of the sprite.</value>
  public string spriteName
  {
    get
    {
      return this.jsonObject.GetString ("banner_name");
    }
  }

  /// <summary>
  /// 有効判定.
  /// </summary>
  /// <value><c>true</c> if is open; otherwise, <c>false</c>.</value>
  public bool isOpen
  {
    get
    {
      // A placeType of 0 hides the banner, whatever its dates.
      if (this.placeType == 0)
      {
        return false;
      }
      // The && operators bind before ||, and the ternary wraps the whole thing. Type 1 shows only
      // on Android, type 2 only on iOS, and type 0 on both.
      var platform = GameDefine.mode == "Android" && this.type == 1 ||
          GameDefine.mode == "iOS" && this.type == 2 ||
          this.type == 0 ? true : false;
      var date = XDate.IsOpen (this.startDate, this.endDate);
      return platform && date;
    }
  }

  /// <summary>
  /// Home表示かどうか.
  /// </summary>
  /// <value><c>true</c> if is plase home; otherwise, <c>false</c>.</value>
  public bool isPlaseHome
  {
    get
    {
      return this.placeType == 1;
    }
  }

  /// <summary>
  /// Shop表示かどうか.
  /// </summary>
  /// <value><c>true</c> if is place shop; otherwise, <c>false</c>.</value>
  public bool isPlaceShop
  {
    get
    {
      return this.placeType == 2;
    }
  }
}

using System;
using System.Collections.Generic;

/// <summary>
/// インフォガチャUIモデル.
/// </summary>
public class InfoGachaUiModel : CommonModel
{
  /// <summary>
  /// constructor.
  /// </summary>
  /// <param name="jsonString">JSONObject</param>
  public InfoGachaUiModel(object jsonString)
  {
    this.jsonObject = new JsonObject(jsonString);
  }

  static List<InfoGachaUiModel> list = new List<InfoGachaUiModel>();
  public static InfoGachaUiModel Find(Predicate<InfoGachaUiModel> match)
  {
    return list.Find(match);
  }

  public static List<InfoGachaUiModel> FindAll(Predicate<InfoGachaUiModel> match)
  {
    return list.FindAll(match);
  }

  public static void Set(object jsonString)
  {
    // A reload replaces all UI rows; cached banner lists live on the old instances.
    list = new List<InfoGachaUiModel>();
    var json = new JsonObject(jsonString);
    if (json == null) return;
    var list_ = json.GetList();
    for (int i = 0; i < list_.Count; i++)
    {
      list.Add(new InfoGachaUiModel(list_[i]));
    }
  }

  /// <summary>
  /// インフォガチャID.
  /// </summary>
  /// <value>The info gacha identifier.</value>
  public int infoGachaId
  {
    get
    {
      return this.jsonObject.GetInt ("info_gacha_id");
    }
  }

  /// <summary>
  /// ガチャ告知タイトル.
  /// </summary>
  /// <value>The title.</value>
  public string title
  {
    get
    {
      return this.jsonObject.GetString ("pr_title");
    }
  }

  /// <summary>
  /// ガチャ告知詳細文.
  /// </summary>
  /// <value>The detail.</value>
  public string detail
  {
    get
    {
      return this.jsonObject.GetString ("pr_detail");
    }
  }

  /// <summary>
  /// 1回ガチャボタン表示のチェック.
  /// </summary>
  /// <value><c>true</c> if show single button; otherwise, <c>false</c>.</value>
  public bool showSingleBtn
  {
    get
    {
      // Any positive flag shows the button; zero or a missing value hides it.
      return this.jsonObject.GetInt ("show_single_btn") > 0;
    }
  }

  /// <summary>
  /// 10連ガチャボタン表示のチェック.
  /// </summary>
  /// <value><c>true</c> if show multi button; otherwise, <c>false</c>.</value>
  public bool showMultiBtn
  {
    get
    {
      return this.jsonObject.GetInt ("show_multi_btn") > 0;
    }
  }

  /// <summary>
  /// 排出キャラ一覧ボタン表示のチェック
  /// </summary>
  public bool showLineup
  {
    get
    {
      return this.jsonObject.GetInt("show_lineup") > 0;
    }
  }

  /// <summary>
  /// 親ID
  /// </summary>
  public int parentId
  {
    get { return this.jsonObject.GetInt("parent_id"); }
  }

  /// <summary>
  /// ガチャ演出タイプ.
  /// </summary>
  /// <value>The type.</value>
  /// 1:ゲーム内通貨ガチャ
  /// 2.魔王石ガチャ
  /// 3.有償魔王石ガチャ
  /// 4.レアガチャ（A)
  /// 5.レアガチャ（B)
  /// 6.フレンド召喚ガチャ
  public int type { get { return this.jsonObject.GetInt ("type"); } }

  /// <summary>
  /// ガチャ演出フレームタイプ.
  /// </summary>
  /// <value>The type of the frame.</value>
  /// 1:ゲーム内通貨ガチャ
  /// 2.魔王石ガチャ
  /// 3.有償魔王石ガチャ
  /// 4.レアガチャ（A)
  /// 5.レアガチャ（B)
  /// 6.フレンド召喚ガチャ
  public int frameType
  {
    get
    {
      return this.jsonObject.GetInt ("frame_type");
    }
  }

  /// <summary>
  /// ガチャ演出画像.
  /// </summary>
  /// <value>The image.</value>
  public int image
  {
    get
    {
      return this.jsonObject.GetInt ("image");
    }
  }

  /// <summary>
  /// InfoGachaModelの取得.
  /// </summary>
  /// <value>The info gacha.</value>
  public InfoGachaModel infoGacha
  {
    get { return InfoGachaModel.Find (x => x.id == this.infoGachaId); }
  }

  /// <summary>
  /// 親ガチャInfoGachaUi取得
  /// </summary>
  public InfoGachaUiModel parentInfoGachaUi
  {
    get { return InfoGachaUiModel.Find(x => x.id == this.parentId); }
  }

  /// <summary>
  /// 子ガチャInfoGachaUiリスト取得
  /// </summary>
  public List<InfoGachaUiModel> childInfoGachaUiList
  {
    // Children are rows whose parent_id points at this row's id. Rows with parent 0 are roots, and
    // rows without a matching offer are skipped.
    get { return InfoGachaUiModel.FindAll(x => x.parentId == this.id && x.parentId != 0 && x.infoGacha != null); }
  }

  /// <summary>
  /// Filled on first read and then reused for the life of this row.
  /// </summary>
  List<string> banners_ = null;
  /// <summary>
  /// バナー名の例）"Banner1,Banner2,Banner3"
  /// </summary>
  /// <value>The banners.</value>
  public List<string> banners
  {
    get
    {
      if (this.banners_ == null)
      {
        // string.Split always returns at least one element, so an empty pr_banner gives a single
        // empty name, not an empty list.
        var bannerArray = this.jsonObject.GetString ("pr_banner").Split(new char[]{','});
        if (bannerArray.Length == 0)
        {
          this.banners_ = new List<string> ();
        }
        else
        {
          this.banners_ = new List<string>(bannerArray);
        }
      }
      return this.banners_;
    }
  }
}

/*
 * Draws a framed gacha group: a title sprite or text chosen by gacha type, an optional end time, a
 * pair of rotating banners and, under them, one row per gacha in the group. Generate runs Setting
 * and then UpdateUI, and UpdateUI ends with UpdateListUi, which stacks the rows and grows the
 * frame sprite to fit them. With two or more banners, Banner1 and Banner2 take turns. Each
 * finished TweenAlpha calls EndBanner1 or EndBanner2, which loads the next banner into that
 * sprite, sends it behind and starts the other sprite's tween through Play1 or Play2. startIndex
 * is the shared cursor into banners.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GachaFrameAction : CommonObjectAction {
  private InfoGachaUiModel infoGachaUi;
  /// <summary>
  /// Index into infoGachaUi.banners of the banner loaded most recently; the End callbacks advance
  /// it and wrap it back to 0.
  /// </summary>
  private int startIndex = 0;
  /// <summary>
  /// Local y at which UpdateUI places the frame; Setting overwrites this default.
  /// </summary>
  private int posY = -1;

  public static GameObject Generate(GameObject parent, InfoGachaUiModel infoGachaUi, int line, int posY) {
    GameObject obj = null;
    {
      obj = GameView.CreateParts("Gacha/GachaFrame", parent);
    }
    obj.AddComponent<GachaFrameAction>();
    obj.GetComponent<GachaFrameAction>().Setting(infoGachaUi, line, posY);
    obj.GetComponent<GachaFrameAction>().UpdateUI();
    return obj;
  }

  /// <summary>
  /// An empty override, so the base class's per-frame Update logic does not run for frames.
  /// </summary>
  public override void Update() {
  }

  public void Setting(InfoGachaUiModel infoGachaUi, int line, int posY) {
    this.infoGachaUi = infoGachaUi;
    this.line = line;
    this.posY = posY;
  }

  /// <summary>
  /// Gap that GachaTopAction adds below each frame when stacking them; a frame of height 500 puts
  /// the next one 530 lower.
  /// </summary>
  public override int margin { get { return 30; } }

  //一覧表示するガチャ
  private List<InfoGachaModel> infoGachaList {
    // Rebuilt on every access: the group's own gacha comes first, then every gacha whose UI entry
    // names this UI entry as its parent.
    get {
      var list = new List<InfoGachaModel>();
      list.Add(infoGachaUi.infoGacha);
      list.AddRange(InfoGachaModel.FindAll(x => x.infoGachaUi != null && x.infoGachaUi.parentId == infoGachaUi.id));
      return list;
    }
  }

  public void UpdateListUi() {
    // Rows start just under the first banner, so a banner height of 200 puts row 0 at y = -200.
    int posY = -CustomGameObject.FindChild(gameObject, "Banners/Banner1").GetComponent<UISprite>().height;
    // infoGachaList is rebuilt for each Count check and each index here, and the row order follows
    // the order FindAll returns.
    for (int i = 0; i < infoGachaList.Count; i++) {
      var obj = CustomGameObject.FindChild(gameObject, "Show" + i);
      obj = GachaFormAction.Generate(gameObject, infoGachaList[i], i, posY);

      // The next row starts at this row's bottom; a row at -200 with height 150 moves posY to
      // -350.
      posY = (int)CustomGameObject.LocalPosition(obj).y - obj.GetComponent<GachaFormAction>().height;

      obj.name = "Show" + i;
      // The frame sprite is resized on every pass, so the last row sets the final height: |y| +
      // row height + row margin, for example 200 + 150 + margin.
      var size = Mathf.Abs(CustomGameObject.LocalPosition(obj).y) + obj.GetComponent<GachaFormAction>().height + obj.GetComponent<GachaFormAction>().margin;
      gameObject.GetComponent<UISprite>().height = (int)size;
    }
  }

  public void UpdateUI() {
    CustomGameObject.SetPositionY(gameObject, posY);
    // CHARACTOR, KNIGHT, PRICE and PREMIUM use TitleSprite2; SPECIAL, XFES, PICKUP and MAGIC use
    // TitleSprite; any other type falls back to the plain-text title. MakePixelPerfect sizes each
    // sprite to its native size.
    if (infoGachaUi.type == (int)InfoGachaType.CHARACTOR || infoGachaUi.type == (int)InfoGachaType.KNIGHT) {
      CustomGameObject.FindChild(gameObject, "TitleSprite2").SetActive(true);
      GameView.UpdateAllSprite(CustomGameObject.FindChild(gameObject, "TitleSprite2"), "gacha_ttl_makinka_new");
      CustomGameObject.FindChild(gameObject, "TitleSprite2").GetComponent<UISprite>().MakePixelPerfect();
    }
    else if (infoGachaUi.type == (int)InfoGachaType.PRICE) {
      CustomGameObject.FindChild(gameObject, "TitleSprite2").SetActive(true);
      GameView.UpdateAllSprite(CustomGameObject.FindChild(gameObject, "TitleSprite2"), "gacha_ttl_makinka");
      CustomGameObject.FindChild(gameObject, "TitleSprite2").GetComponent<UISprite>().MakePixelPerfect();
    }
    else if (infoGachaUi.type == (int)InfoGachaType.PREMIUM) {
      CustomGameObject.FindChild(gameObject, "TitleSprite2").SetActive(true);
      GameView.UpdateAllSprite(CustomGameObject.FindChild(gameObject, "TitleSprite2"), "gacha_ttl_01");
      CustomGameObject.FindChild(gameObject, "TitleSprite2").GetComponent<UISprite>().MakePixelPerfect();
    }
    else if (infoGachaUi.type == (int)InfoGachaType.SPECIAL) {
      CustomGameObject.FindChild(gameObject, "TitleSprite").SetActive(true);
      GameView.UpdateAllSprite(CustomGameObject.FindChild(gameObject, "TitleSprite"), "gacha_ttl_event");
      CustomGameObject.FindChild(gameObject, "TitleSprite").GetComponent<UISprite>().MakePixelPerfect();
    }
    else if (infoGachaUi.type == (int)InfoGachaType.XFES) {
      CustomGameObject.FindChild(gameObject, "TitleSprite").SetActive(true);
      GameView.UpdateAllSprite(CustomGameObject.FindChild(gameObject, "TitleSprite"), "gacha_ttl_xfes");
      CustomGameObject.FindChild(gameObject, "TitleSprite").GetComponent<UISprite>().MakePixelPerfect();
    }
    else if (infoGachaUi.type == (int)InfoGachaType.PICKUP) {
      CustomGameObject.FindChild(gameObject, "TitleSprite").SetActive(true);
      GameView.UpdateAllSprite(CustomGameObject.FindChild(gameObject, "TitleSprite"), "gacha_ttl_pickup");
      CustomGameObject.FindChild(gameObject, "TitleSprite").GetComponent<UISprite>().MakePixelPerfect();
    }
    else if (infoGachaUi.type == (int)InfoGachaType.MAGIC) {
      CustomGameObject.FindChild(gameObject, "TitleSprite").SetActive(true);
      GameView.UpdateAllSprite(CustomGameObject.FindChild(gameObject, "TitleSprite"), "gacha_ttl_03");
      CustomGameObject.FindChild(gameObject, "TitleSprite").GetComponent<UISprite>().MakePixelPerfect();
    }
    else {
      CustomGameObject.FindChild(gameObject, "TitleText").SetActive(true);
      CustomGameObject.FindChild(gameObject, "TitleText").GetComponent<UILabel>().text = infoGachaUi.title;
    }
    // Only SPECIAL, XFES and PICKUP show an end time. Its fields are not zero-padded, so 9:05
    // appears as 9:5.
    if (infoGachaUi.type == (int)InfoGachaType.SPECIAL || infoGachaUi.type == (int)InfoGachaType.XFES || infoGachaUi.type == (int)InfoGachaType.PICKUP) {
      CustomGameObject.FindChild(gameObject, "EndTime").SetActive(true);
      {
        var date = XDate.GetDate(infoGachaUi.infoGacha.endDate);
        CustomGameObject.FindChild(gameObject, "EndTime").GetComponent<UILabel>().text
            = date.Year + "/" + date.Month + "/" + date.Day + " " + date.Hour + ":" + date.Minute + " まで";
      }
    }

    // frameType 1 swaps the title back and the whole frame to the gold sprites.
    if (infoGachaUi.frameType == 1) {
      GameView.UpdateAllSprite(CustomGameObject.FindChild(gameObject, "TitleBack"), "gacha_ttl_bg_1");
      GameView.UpdateAllSprite(gameObject, "bg_window_alpha100_gold");
    }

    // Clearing onFinished first keeps repeated UpdateUI calls from stacking extra EndBanner
    // callbacks on the same tween.
    CustomGameObject.FindChild(gameObject, "Banners/Banner1").GetComponent<TweenAlpha>().onFinished = new List<EventDelegate>();
    CustomGameObject.FindChild(gameObject, "Banners/Banner2").GetComponent<TweenAlpha>().onFinished = new List<EventDelegate>();
    // Banner1 starts on top (depth 32 over 31) and fully opaque; its tween waits 1.5 s and then
    // runs for 0.5 s.
    CustomGameObject.FindChild(gameObject, "Banners/Banner1").GetComponent<TweenAlpha>().AddOnFinished(new EventDelegate(EndBanner1));
    CustomGameObject.FindChild(gameObject, "Banners/Banner1").GetComponent<TweenAlpha>().delay = 1.5f;
    CustomGameObject.FindChild(gameObject, "Banners/Banner1").GetComponent<TweenAlpha>().duration = 0.5f;
    CustomGameObject.FindChild(gameObject, "Banners/Banner1").GetComponent<UISprite>().depth = 32;
    CustomGameObject.FindChild(gameObject, "Banners/Banner1").GetComponent<UISprite>().alpha = 1;

    // Both banner sprites use the atlas named "gacha_" plus the UI entry's image number, so image
    // 12 gives gacha_12.
    CustomGameObject.FindChild(gameObject, "Banners/Banner1").GetComponent<UISprite>().atlas
        = GameCore.instance.CreateAtlas("gacha_" + infoGachaUi.image.ToString(), false).GetComponent<UIAtlas>();
    CustomGameObject.FindChild(gameObject, "Banners/Banner1").GetComponent<UISprite>().spriteName = infoGachaUi.banners[0];
    // With several banners, Banner2 is preloaded with banners[1] beneath Banner1, so startIndex is
    // 1, and the rotation begins with Banner1's tween.
    if (infoGachaUi.banners.Count > 1) {
      startIndex = 1;
      CustomGameObject.FindChild(gameObject, "Banners/Banner2").GetComponent<TweenAlpha>().AddOnFinished(new EventDelegate(EndBanner2));
      CustomGameObject.FindChild(gameObject, "Banners/Banner2").GetComponent<UISprite>().alpha = 1;
      CustomGameObject.FindChild(gameObject, "Banners/Banner2").GetComponent<TweenAlpha>().delay = 1.5f;
      CustomGameObject.FindChild(gameObject, "Banners/Banner2").GetComponent<TweenAlpha>().duration = 0.5f;
      CustomGameObject.FindChild(gameObject, "Banners/Banner2").GetComponent<UISprite>().depth = 31;
      CustomGameObject.FindChild(gameObject, "Banners/Banner2").GetComponent<UISprite>().atlas
          = GameCore.instance.CreateAtlas("gacha_" + infoGachaUi.image.ToString(), false).GetComponent<UIAtlas>();
      CustomGameObject.FindChild(gameObject, "Banners/Banner2").GetComponent<UISprite>().spriteName = infoGachaUi.banners[1];
      StartCoroutine(Play1());
    }
    else if (infoGachaUi.banners.Count == 1) {
      CustomGameObject.FindChild(gameObject, "Banners/Banner2").GetComponent<UISprite>().alpha = 1;
      CustomGameObject.FindChild(gameObject, "Banners/Banner2").GetComponent<UISprite>().atlas
          = GameCore.instance.CreateAtlas("gacha_" + infoGachaUi.image.ToString(), false).GetComponent<UIAtlas>();
      CustomGameObject.FindChild(gameObject, "Banners/Banner2").GetComponent<UISprite>().spriteName = infoGachaUi.banners[0];
    }
    UpdateListUi();
  }

  /// <summary>
  /// Runs when Banner1's tween finishes. With 3 banners and startIndex 1, startIndex becomes 2,
  /// Banner1 drops behind showing banners[2] at full alpha, and Banner2 (showing banners[1]) moves
  /// on top and plays next.
  /// </summary>
  public void EndBanner1() {
    var max = infoGachaUi.banners.Count;
    startIndex++;
    if (startIndex >= max) startIndex = 0;
    CustomGameObject.FindChild(gameObject, "Banners/Banner1").GetComponent<UISprite>().alpha = 1;
    CustomGameObject.FindChild(gameObject, "Banners/Banner1").GetComponent<UISprite>().depth = 31;
    CustomGameObject.FindChild(gameObject, "Banners/Banner1").GetComponent<UISprite>().spriteName = infoGachaUi.banners[startIndex];
    CustomGameObject.FindChild(gameObject, "Banners/Banner2").GetComponent<UISprite>().depth = 32;
    StartCoroutine(Play2());
  }

  /// <summary>
  /// Resets the tween, waits one frame, then plays it forward, so each cycle restarts from the
  /// tween's start value.
  /// </summary>
  IEnumerator Play1() {

    CustomGameObject.FindChild(gameObject, "Banners/Banner1").GetComponent<TweenAlpha>().ResetToBeginning();
    yield return null;
    CustomGameObject.FindChild(gameObject, "Banners/Banner1").GetComponent<TweenAlpha>().PlayForward();
  }

  /// <summary>
  /// Mirror of EndBanner1. Continuing the example, startIndex 3 wraps to 0, Banner2 loads
  /// banners[0] behind, and Banner1 plays again, so the banner on top cycles 0, 1, 2, 0.
  /// </summary>
  public void EndBanner2() {
    var max = infoGachaUi.banners.Count;
    startIndex++;
    if (startIndex >= max) startIndex = 0;
    CustomGameObject.FindChild(gameObject, "Banners/Banner2").GetComponent<UISprite>().alpha = 1;
    CustomGameObject.FindChild(gameObject, "Banners/Banner2").GetComponent<UISprite>().depth = 31;
    CustomGameObject.FindChild(gameObject, "Banners/Banner2").GetComponent<UISprite>().spriteName = infoGachaUi.banners[startIndex];
    CustomGameObject.FindChild(gameObject, "Banners/Banner1").GetComponent<UISprite>().depth = 32;
    StartCoroutine(Play1());
  }

  IEnumerator Play2() {

    CustomGameObject.FindChild(gameObject, "Banners/Banner2").GetComponent<TweenAlpha>().ResetToBeginning();
    yield return null;
    CustomGameObject.FindChild(gameObject, "Banners/Banner2").GetComponent<TweenAlpha>().PlayForward();
  }
}

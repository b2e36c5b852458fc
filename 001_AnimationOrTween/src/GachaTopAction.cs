/*
 * Drives the gacha top screen, where three tab buttons each choose a group of gacha types and the
 * list below is rebuilt for that group. Create records the type and arena flag in static fields,
 * which the result screens read to come back to the same tab, then runs Init and UpdateUI. Each
 * UpdateUI rebinds the tab buttons and destroys the old rows. It then builds either
 * GachaFrameAction frames, stacked with their margins, or, for the FRIEND tab, GachaFormAction2
 * rows placed by their line index.
 */
using UnityEngine;
using System.Collections.Generic;
public class GachaTopAction : CommonUIAction {
  private int selectType = (int)InfoGachaType.CHARACTOR;
  /// <summary>
  /// Init replaces this from selectType, so the default only applies before Init runs.
  /// </summary>
  private List<int> selectTypeList = new List<int>() { (int)InfoGachaType.PRICE };

  public GachaTopAction() : base() {
  }
    /// <summary>
    /// Shared across instances so that GachaResultAction and GachaResultItemAction can reload the
    /// tab and arena state shown last.
    /// </summary>
    private static int prevSelectType = (int)InfoGachaType.CHARACTOR;
    private static bool prevArenaFlg = false;

    protected override void Awake(){
        // Turns off the GameManager's isEnableMissionClear flag when this panel wakes.
        SingletonMonoBehaviour<GameManager>.Instance.isEnableMissionClear = false;
    }

    public static GameObject Create(GameObject parent, int depth, int type = (int)InfoGachaType.CHARACTOR, bool arena = false) {
        prevSelectType = type;
        prevArenaFlg = arena;
    var obj = GameView.CreateUIPanel<GachaTopAction>(@"Gacha/GachaTop", parent, -1);
    var action = obj.GetComponent<GachaTopAction>();
    action.Init(type, arena);
    action.UpdateUI();
    return obj;
  }

  private GameObject TopPanel { get { return CustomGameObject.FindChild(TopAnchor, "TopPanel"); } }
  private GameObject Window { get { return CustomGameObject.FindChild(TopPanel, "Window"); } }
  private GameObject Buttons { get { return CustomGameObject.FindChild(Window, "Buttons"); } }
  override protected GameObject Header { get { return CustomGameObject.FindChild(TopPanel, "Header"); } }
  public static int PrevSelectType { get { return prevSelectType; } }
  public static bool PrevArenaFlg { get { return prevArenaFlg; } }

  //一覧表示するガチャ
  private List<InfoGachaModel> infoGacha {
    get {
      var list = new List<InfoGachaModel>();
      foreach (var selectType in selectTypeList) {
        list.AddRange(InfoGachaModel.FindAll(x => x.type == selectType && x.parentId == 0));
      }
      return list;
    }
  }

  //一覧表示するガチャ
  private List<InfoGachaUiModel> infoGachaUiList {
    // Top-level UI entries whose top-level gacha matches one of the tab's types, grouped in
    // selectTypeList order; rebuilt on every access.
    get {
      var list = new List<InfoGachaUiModel>();
      foreach (var selectType in selectTypeList) {
        list.AddRange(InfoGachaUiModel.FindAll(x => x.infoGacha != null && x.infoGacha.type == selectType && x.parentId == 0 && x.infoGacha.parentId == 0));
      }
      return list;
    }
  }


	/// <summary>
	/// Maps a tab to its gacha types: CHARACTOR covers CHARACTOR, KNIGHT and PRICE; UBER covers
	/// UBER and SPECIAL; FRIEND covers FRIEND and SCOUT. Any other type gives an empty list, so no
	/// rows are built.
	/// </summary>
	private List<int> GetTypeListToSelectType() {
		if (selectType == (int)InfoGachaType.CHARACTOR) {
			// キャラかナイトかプライス
			return new List<int>() { (int)InfoGachaType.CHARACTOR, (int)InfoGachaType.KNIGHT, (int)InfoGachaType.PRICE};
		} else if (selectType == (int)InfoGachaType.UBER) {
			// ウーバーかスペシャル
			return new List<int>() { (int)InfoGachaType.UBER, (int)InfoGachaType.SPECIAL };
		} else if (selectType == (int)InfoGachaType.FRIEND) {
			// フレンドかスカウト
			return new List<int>() { (int)InfoGachaType.FRIEND, (int)InfoGachaType.SCOUT };
		}
		else {
			return new List<int>();
		}
	}

  public void Init(int type, bool arena) {
    selectType = type;
    SetDepth();
		selectTypeList = GetTypeListToSelectType();
  }

  private void SetDepth() {
  }

  public void UpdateUI() {
    UpdateBg();
    UpdateList();
  }

  private void UpdateList() {
    GameView.UpdateAllSprite(CustomGameObject.FindChild(Window, "Button1"), selectType != (int)InfoGachaType.CHARACTOR ? "btn_01_off" : "btn_01_on");
    GameView.UpdateAllSprite(CustomGameObject.FindChild(Window, "Button2"), selectType != (int)InfoGachaType.UBER ? "btn_01_off" : "btn_01_on");
    GameView.UpdateAllSprite(CustomGameObject.FindChild(Window, "Button3"), selectType != (int)InfoGachaType.FRIEND ? "btn_01_off" : "btn_01_on");
    // Each tab click switches the type, recomputes the type list and reruns UpdateUI, which binds
    // these actions again.
    GameView.UpdateButtonAction(CustomGameObject.FindChild(Window, "Button1"), () => {
      selectType = (int)InfoGachaType.CHARACTOR;
      selectTypeList = GetTypeListToSelectType();
      SettingScroll();
      UpdateUI();
    });
    GameView.UpdateButtonAction(CustomGameObject.FindChild(Window, "Button2"), () => {
      selectType = (int)InfoGachaType.UBER;
      selectTypeList = GetTypeListToSelectType();
      SettingScroll();
      UpdateUI();
    });
    GameView.UpdateButtonAction(CustomGameObject.FindChild(Window, "Button3"), () => {
      selectType = (int)InfoGachaType.FRIEND;
      selectTypeList = GetTypeListToSelectType();
      SettingScroll();
      UpdateUI();
    });
    // Keeps the static tab current after a tab click, so returning from a result screen reopens
    // this tab.
    prevSelectType = selectType;
    // Unity's Destroy takes effect at the end of the frame, so the old rows still exist while the
    // new ones are built.
    foreach (Transform child in Objects.transform) {
      Destroy(child.gameObject);
    }
    int posY = 0;
    for (int i = 0; i < infoGachaUiList.Count; i++) {
      //個別
      var obj = CustomGameObject.FindChild(Objects, "Show" + i);
      if (selectType != (int)InfoGachaType.FRIEND) {
        obj = GachaFrameAction.Generate(Objects, infoGachaUiList[i], i, posY);
        // Frames stack downward: with heights 500 and 300 and a margin of 30, frames sit at 0,
        // -530 and -860.
        posY -= obj.GetComponent<GachaFrameAction>().height + obj.GetComponent<GachaFrameAction>().margin;
        obj.name = "Show" + i;
      }
      else {
        // FRIEND rows take no posY; GachaFormAction2 places itself from the row index.
        obj = GachaFormAction2.Generate(Objects, infoGachaUiList[i].infoGacha, i);
        obj.name = "Show" + i;
      }

    }
    var grid = ScrollGrid;
    if (grid != null) {
      grid.Reposition();
    }
    SettingScroll();
  }


  private void UpdateBg() {
    var atlas = GameCore.instance.CreateUIAtlas(@"bg_61");
    if (atlas != null) {
      BgSprite.atlas = atlas;
      BgSprite.spriteName = @"main";
    }
  }

  public override string GetTitleName() {
		return "ガチャ";
  }

  /// <summary>
  /// Back returns to the arena top when the gacha screen was opened from the arena, and to home
  /// otherwise.
  /// </summary>
  public override string GetBackContollerName() {
    if (PrevArenaFlg) {
      return "Arena";
    }
    return "Home";
  }

  public override string GetBackMethodName() {
    if (PrevArenaFlg) {
      return "Top";
    }
    return "MainFromNonTitle";
  }

  public override int GetFooterType() {
    return (int)InfoFooterType.GACHA;
  }
}

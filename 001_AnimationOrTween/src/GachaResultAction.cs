/*
 * Shows the units from a gacha pull in the shared unit-list panel. Create stores the pulled
 * user-unit ids with Init, then UpdateUI runs the base list setup. The base list reads units and
 * sortUnits, which resolve those ids, and builds entries through CreateData; GetUnitObject finds
 * them again under the same "Unit" + index name. Going back reopens the gacha top on the tab and
 * arena flag that GachaTopAction last recorded, unless the user is over the unit limit.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GachaResultAction : UnitCommonAction {
  private List<int> userUnitIds = new List<int>();

  public GachaResultAction() : base() {
    onHeaderBacked = ActionBack;
  }

  public static GameObject Create(GameObject parent, int depth, List<int> userUnitIds) {
    GameObject obj = GameView.CreateUIPanel<GachaResultAction>(@"Unit/UnitList", parent, -1);
    var action = obj.GetComponent<GachaResultAction>();
    action.Init(userUnitIds);
    action.UpdateUI();
    return obj;
  }

  protected override List<UserUnitModel> units {
    get {
      var list = new List<UserUnitModel>();
      foreach (var userUnitId in userUnitIds) {
        // Each id is looked up again on every access, in pull order, so duplicate ids give
        // duplicate entries.
        list.Add(UserUnitModel.Find(x => x.id == userUnitId));
      }
      return list;
    }
  }

  protected override List<GameSortModel> sortUnits {
    get {
      var list = units;
      var temps = new List<GameSortModel>();
      foreach (var unit in list) {
        // Null entries from units are skipped, so only units that were found get sort entries.
        if (unit == null) continue;
        var temp = new GameSortModel();
        temp.id = unit.id;
        temps.Add(temp);
      }
      return temps;
    }
  }

  public void Init(List<int> userUnitIds) {
    this.userUnitIds = userUnitIds;
  }

  public void UpdateUI() {
    SettingDepth();
    UpdateBg();
    UpdateList();
    UpdateBgButton(ActionBack);
    SettingScroll();
  }

  public void ActionBack() {
    // When the user is over the unit limit, the unit warning runs instead of the gacha reload.
    if (UserModel.myUser.isOverUnit) {
      GameCore.instance.StartCoroutine(GameCore.instance.LoadC<UnitController>().WarningCount());
    }
    else {
      GameCore.instance.StartCoroutine(GameCore.instance.LoadC<GachaController>().DataLoad(GachaTopAction.PrevSelectType, GachaTopAction.PrevArenaFlg));
    }
  }

  protected override void UpdateCount() {
    CustomGameObject.FindChild(Header, "Count").GetComponent<UILabel>().text = string.Empty;
  }

  public override IEnumerator UpdateListAsync() {
    // Repositions the grid only after the base coroutine has finished adding entries.
    yield return base.UpdateListAsync();
    var grid = ScrollGrid;
    if (grid != null) {
      grid.Reposition();
    }
  }

  public override GameObject GetUnitObject(int index) {
    // This lookup name must match the one CreateData gives, or existing entries are not found.
    return CustomGameObject.FindChild(Objects, "Unit" + index);
  }

  public override GameObject CreateData(int id, int index) {
    var obj = DefaultDollAction.Create(Objects, id, 0, 0);
    obj.name = @"Unit" + index;
    return obj;
  }

  public override void ActionUnitSelect(object param) {
    var unitModel = param as UserUnitModel;
    GameCore.instance.StartCoroutine(GameCore.instance.LoadC<UnitController>().Detail(unitModel));
  }

  private void UpdateBg() {
    var atlas = GameCore.instance.CreateUIAtlas(@"bg_61");
    if (atlas != null) {
      BgSprite.atlas = atlas;
      BgSprite.spriteName = @"main";
    }
  }

  public override string GetTitleName() {
    return "ガチャ結果";
  }

  public override bool IsHeaderSortShow() {
    return false;
  }

  public override int GetFooterType() {
    return (int)InfoFooterType.GACHA;
  }
}

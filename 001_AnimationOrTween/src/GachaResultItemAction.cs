/*
 * Lists the items won from a gacha pull in the shared unit-list panel, with one ItemIconAction
 * icon per reward. Create passes the rewards to Init before UpdateUI, because nowCount and
 * UpdateList read rewardList. UpdateList reuses icons named "Item" + index when they exist and
 * creates them otherwise. Going back reopens the gacha top unless the user is over the item limit.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GachaResultItemAction : UnitCommonAction {
  private List<GameRewardModel> rewardList;

  public GachaResultItemAction() : base() {
    onHeaderBacked = ActionBack;
  }

  public static GameObject Create(GameObject parent, int depth, List<GameRewardModel> rewards) {
    var obj = GameView.CreateUIPanel<GachaResultItemAction>(@"Unit/UnitList", parent, -1);
    var action = obj.GetComponent<GachaResultItemAction>();
    action.Init(rewards);
    action.UpdateUI();
    return obj;
  }

  /// <summary>
  /// The count given to the base list is the number of rewards, including any reward with no item.
  /// </summary>
  protected override int nowCount {
    get {
      return rewardList.Count;
    }
  }
  public void Init(List<GameRewardModel> rewards) {
    this.rewardList = rewards;
  }

  public void UpdateUI() {
    SettingDepth();
    UpdateBg();
    UpdateList();
    SettingScroll();
    UpdateBgButton(ActionBack);
  }

  public override void UpdateList() {
    GameObject lastData = null;
    int max = rewardList.Count;
    for (int i = 0; i < max; i++) {
      var reward = rewardList[i];
      var item = reward.item;

      // An existing icon is hidden first. It stays hidden if this reward has no item, and no icon
      // is created for such a reward.
      var obj = GetUnitObject(i);
      if (obj != null) {
        obj.SetActive(false);
        lastData = obj;
      }
      if (item != null) {
        if (obj == null) {
          obj = CreateData(item.id, i);
          lastData = obj;
        } else {
          var action = obj.GetComponent<ItemIconAction>();
          if (action != null) {
            action.UpdateUI(item);
            action.SetActionItem();
          }
        }
        //オブジェクト情報の更新後に表示していた物を表示する
        obj.SetActive(true);
      }
    }
    // The end position follows the last icon, whether it already existed or was newly created.
    if (lastData != null) {
      UpdateEndPos(lastData);
    }
    var grid = ScrollGrid;
    if (grid != null) {
      grid.Reposition();
    }
  }

  public void ActionBack() {
    // When the user is over the item limit, the item warning runs instead of the gacha reload.
    if (UserModel.myUser.isOverItem) {
      GameCore.instance.StartCoroutine(GameCore.instance.LoadC<ItemController>().WarningCount());
    }
    else {
      GameCore.instance.StartCoroutine(GameCore.instance.LoadC<GachaController>().DataLoad(GachaTopAction.PrevSelectType, GachaTopAction.PrevArenaFlg));
    }
  }

  protected override void UpdateCount() {
    CustomGameObject.FindChild(Header, "Count").GetComponent<UILabel>().text = string.Empty;
  }

  public override IEnumerator UpdateListAsync() {
    yield return base.UpdateListAsync();
    var grid = ScrollGrid;
    if (grid != null) {
      grid.Reposition();
    }
  }

  public override GameObject GetUnitObject(int index) {
    return CustomGameObject.FindChild(Objects, "Item" + index);
  }

  /// <summary>
  /// The name must match GetUnitObject's "Item" + index so that the next UpdateList reuses this
  /// icon.
  /// </summary>
  public override GameObject CreateData(int id, int index) {
    var obj = ItemIconAction.Create(Objects, id);
    obj.gameObject.name = @"Item" + index;
    obj.SetActionItem();
    return obj.gameObject;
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

/*
 * A paged version of the friend screen. It reuses a fixed pool of pageItemCount rows instead of
 * one row per entry. Its state is the current page and the selected tab as a string. Tab clicks
 * and the left and right page buttons all go through ActionPage, which clamps the page and redraws
 * the selected tab. Rows are bound by slot index, so the same objects show each page, and the grid
 * is re-laid out after rows are shown or hidden.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class FriendListPageAction : CommonUIAction {
  public static FriendListPageAction instance;
  /// <summary>
  /// The page number is 1-based. pageItemCount rows fill one page.
  /// </summary>
  protected int nowPage = 1;
  protected int pageItemCount = 10;
  /// <summary>
  /// Holds "1", "2" or "3". It decides which list maxPage counts and which view ActionPage draws.
  /// </summary>
  public string selectTabNumber = "1";


  public static GameObject Create(GameObject parent, int depth) {
    if (instance != null) UnityEngine.Object.DestroyImmediate(FriendListPageAction.instance.gameObject);
    GameObject obj = GameView.CreateUIPanel<FriendListPageAction>(
        "Friend/FriendListPage", parent, -1);
    FriendListPageAction.instance
        = obj.GetComponent<FriendListPageAction>();
    obj.GetComponent<FriendListPageAction>().Init();

    return obj;
  }

  private GameObject BottomPanel {
    get {
      return CustomGameObject.FindChild(BottomAnchor, "BottomPanel");
    }
  }

  private GameObject Window {
    get {
      return CustomGameObject.FindChild(
          this.BottomPanel, "Window");
    }
  }

  private List<UserFriendModel> friendList {
    get {
      return UserFriendModel.GetList();
    }
  }

  private List<UserMailModel> requestList {
    get {
      return UserMailModel.GetRequest();
    }
  }

  /// <summary>
  /// The page count comes from GameValue.CalMaxPageCount on the selected list's length. The search
  /// tab, and any unknown tab, gives 0.
  /// </summary>
  protected int maxPage {
    get {
      if (this.selectTabNumber == "1") {
        return GameValue.CalMaxPageCount(
            this.friendList.Count, this.pageItemCount);
      }
      if (this.selectTabNumber == "2") {
        return GameValue.CalMaxPageCount(
            this.requestList.Count, this.pageItemCount);
      }
      if (this.selectTabNumber == "3") {
        return 0;
      }
      return 0;
    }
  }

  /// <summary>
  /// Selects tab 1. ActionPage(0) then draws the current page without moving, and the Left and
  /// Right buttons are wired to step by -1 and +1.
  /// </summary>
  public void Init() {
    this.UpdateButtons();

    this.selectTabNumber = "1";
    this.ActionPage(0);
    GameView.UpdateButtonAction(
        CustomGameObject.FindChild(
          this.BottomPanel, "Window/Left"), this.ActionPage, -1, 1);
    GameView.UpdateButtonAction(
        CustomGameObject.FindChild(
          this.BottomPanel, "Window/Right"), this.ActionPage, 1, 1);
  }

  /// <summary>
  /// Adds the step, then clamps to the range 1 to maxPage. With maxPage 3, page 3 plus 1 gives 4,
  /// which is clamped to 3. Page 1 minus 1 gives 0, which is clamped to 1.
  /// </summary>
  public void ActionPage(object param) {
    int nPage = (int)param;
    this.nowPage += nPage;
    if (this.nowPage < 1) {
      this.nowPage = 1;
    } else if (this.nowPage > this.maxPage) {
      this.nowPage = this.maxPage;
    }
    if (this.selectTabNumber == "1") {
      this.UpdateFriendUi();
    }
    if (this.selectTabNumber == "2") {
      this.UpdateRequestUI();
    }
    if (this.selectTabNumber == "3") {
      this.SearchUI();
    }

    this.SettingScroll();
  }

  /// <summary>
  /// Shows the page label, for example "2 / 3". Slot i shows entry (nowPage - 1) * pageItemCount +
  /// i, so page 2, slot 3 shows entry 13. Slots past the end of the list are hidden.
  /// </summary>
  public void UpdateFriendUi() {
    CustomGameObject.FindChild(
        this.BottomPanel, "Window").SetActive(true);
    CustomGameObject.FindChild(this.BottomPanel, "Window/Count")
        .GetComponent<UILabel>().text
        = this.nowPage +" / "+ this.maxPage;

    CustomGameObject
        .FindChild(TopAnchor, "TopPanel/Info")
        .SetActive(false);
    int length = this.pageItemCount;
    for (int i = 0; i < length; ++i) {
      GameObject obj  = CustomGameObject.FindChild(this.Objects, "List"+ i);
      int setnumber = (this.nowPage - 1) * this.pageItemCount + i;
      if (this.friendList.Count <= setnumber) {
        if (null != obj) {
          obj.SetActive(false);
        }
        continue;
      }
      if (null != obj) {
        obj.SetActive(true);
        obj.GetComponent<FriendButtonAction>().Init(
            this.friendList[setnumber], i);
        obj.GetComponent<FriendButtonAction>().UpdateUI();
      } else {
        obj = FriendButtonAction.Generate(
            this.Objects, this.friendList[setnumber], i);
        obj.name = "List"+ i;
        obj.SetActive(true);
      }
      GameView.UpdateButtonAction(
          obj, this.ActionFriend, this.friendList[setnumber], 1);
    }
    // Re-lays out the grid after rows have been shown or hidden. The scroll view is then reset by
    // ActionPage.
    UIGrid ui = this.ScrollGrid;
    if (ui != null) {
      ui.Reposition();
    }
    // Re-wires the tabs and refreshes the request badge after the rows change.
    this.UpdateButtons();
  }

  /// <summary>
  /// Follows the same slot mapping and hiding as UpdateFriendUi, but for mail requests.
  /// </summary>
  public void UpdateRequestUI() {
    CustomGameObject.FindChild(
        this.BottomPanel, "Window").SetActive(true);
    CustomGameObject.FindChild(this.BottomPanel, "Window/Count")
        .GetComponent<UILabel>().text
        = this.nowPage +" / "+ this.maxPage;

    CustomGameObject
        .FindChild(TopAnchor, "TopPanel/Info")
        .SetActive(false);
    int length = this.pageItemCount;
    for (int i = 0; i < length; ++i) {
      GameObject obj  = CustomGameObject.FindChild(this.Objects, "List"+ i);
      int setnumber = (this.nowPage - 1) * this.pageItemCount + i;
      if (this.requestList.Count <= setnumber) {
        if (null != obj) {
          obj.SetActive(false);
        }
        continue;
      }
      if (null != obj) {
        obj.SetActive(true);
        obj.GetComponent<FriendButtonAction>().Init(
            this.requestList[setnumber], i);
        obj.GetComponent<FriendButtonAction>().UpdateUI();
      } else {
        obj = FriendButtonAction.Generate(
            this.Objects, this.requestList[setnumber], i);
        obj.name = "List"+ i;
        obj.SetActive(true);
      }
      GameView.UpdateButtonAction(
          obj, this.ActionFriend, this.requestList[setnumber], 1);
    }
    UIGrid ui = this.ScrollGrid;
    if (ui != null) {
      ui.Reposition();
    }
    this.UpdateButtons();
  }

  /// <summary>
  /// Hides the paging window, shows the search panel with the user's own friend ID, and hides every
  /// pooled row.
  /// </summary>
  public void SearchUI() {
    CustomGameObject.FindChild(
        this.BottomPanel, "Window").SetActive(false);
    CustomGameObject
        .FindChild(TopAnchor, "TopPanel/Info")
        .SetActive(true);

    CustomGameObject.FindChild(
        CustomGameObject.FindChild(TopAnchor, "TopPanel/Info"),
        "Input/ID").GetComponent<UILabel>().text
        = UserModel.myUser.friendId;
    GameView.UpdateButtonAction(
        CustomGameObject.FindChild(
          CustomGameObject.FindChild(TopAnchor, "TopPanel/Info"),
          "Input/Button"),
        this.ActionSearch,
        1);

    int prevLength = Objects.transform.childCount;
    for (int i = 0; i < prevLength; ++i) {
      GameObject obj = CustomGameObject.FindChild(this.Objects, "List"+ i);
      if (null != obj) {
        obj.SetActive(false);
      }
    }
  }

  /// <summary>
  /// Empty or null input is ignored instead of being sent to the search.
  /// </summary>
  public void ActionSearch() {
    if (CustomString.IsNullOrEmpty(GameValue.tempString)) {
      return;
    }
    GameCore.instance.StartCoroutine(
        GameCore.instance.LoadC<FriendController>().Search(GameValue.tempString));
  }

  public void UpdateButtons() {
    GameView.UpdateButtonAction(
        CustomGameObject.FindChild(TopAnchor, "TopPanel/Window/Button1"),
        this.ActionButton, 1, 1);
    GameView.UpdateButtonAction(
        CustomGameObject.FindChild(TopAnchor, "TopPanel/Window/Button2"),
        this.ActionButton, 2, 1);
    GameView.UpdateButtonAction(
        CustomGameObject.FindChild(TopAnchor, "TopPanel/Window/Button3"),
        this.ActionButton, 3, 1);
    if (this.requestList.Count > 0) {
      CustomGameObject.FindChild(TopAnchor, "TopPanel/Window/Button2/Count")
          .SetActive(true);
      CustomGameObject
          .FindChild(TopAnchor, "TopPanel/Window/Button2/Count/Value")
          .GetComponent<UILabel>().text = this.requestList.Count.ToString();
    } else {
      CustomGameObject.FindChild(TopAnchor, "TopPanel/Window/Button2/Count")
          .SetActive(false);
    }
  }

  /// <summary>
  /// Only the selected tab gets the on sprite. The request badge is updated the same way as in
  /// UpdateButtons().
  /// </summary>
  public void UpdateButtons(string param) {
    GameView.UpdateAllSprite(
        CustomGameObject.FindChild(TopAnchor, "TopPanel/Window/Button1"),
        param == "1" ? "btn_01_on" : "btn_01_off");
    GameView.UpdateAllSprite(
        CustomGameObject.FindChild(TopAnchor, "TopPanel/Window/Button2"),
        param == "2" ? "btn_01_on" : "btn_01_off");
    GameView.UpdateAllSprite(
        CustomGameObject.FindChild(TopAnchor, "TopPanel/Window/Button3"),
        param == "3" ? "btn_01_on" : "btn_01_off");
    if (this.requestList.Count > 0) {
      CustomGameObject.FindChild(TopAnchor, "TopPanel/Window/Button2/Count")
          .SetActive(true);
      CustomGameObject
          .FindChild(TopAnchor, "TopPanel/Window/Button2/Count/Value")
          .GetComponent<UILabel>().text = this.requestList.Count.ToString();
    } else {
      CustomGameObject.FindChild(TopAnchor, "TopPanel/Window/Button2/Count")
          .SetActive(false);
    }
  }

  /// <summary>
  /// Keeps nowPage when switching tabs, but ActionPage(0) clamps it to the new tab's page range.
  /// </summary>
  public void ActionButton(object param) {
    this.selectTabNumber = param.ToString();
    this.UpdateButtons(this.selectTabNumber);
    this.ActionPage(0);
  }

  /// <summary>
  /// The exact runtime type decides the action: a friend opens detail, and a mail opens the
  /// response confirm.
  /// </summary>
  public void ActionFriend(object param) {
    if (param.GetType() == typeof(UserFriendModel)) {
      GameCore.instance.StartCoroutine(
          GameCore.instance.LoadC<FriendController>().Detail(
            param as UserFriendModel));
    }
    if (param.GetType() == typeof(UserMailModel)) {
      GameCore.instance.StartCoroutine(
          GameCore.instance.LoadC<FriendController>().ResponseConfirm(
            param as UserMailModel));
    }
  }

  /// <summary>
  /// Gives the base class the screen title, the back target (Menu controller, List method) and
  /// footer type 5.
  /// </summary>
  public override string GetTitleName() {
    return "フレンド";
  }
  public override string GetBackContollerName() {
    return "Menu";
  }
  public override string GetBackMethodName() {
    return "List";
  }
  public override int GetFooterType() {
    return 5;
  }
}

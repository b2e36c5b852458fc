/*
 * Runs the friend screen, which has three tabs: the friend list, pending requests, and search by
 * friend ID. Only one panel exists at a time, through the static instance. Tab buttons call
 * ActionButton, which highlights the chosen tab and rebuilds the rows. Rows are pooled children
 * named "List0", "List1" and so on under Objects; they are reused across tabs, and any extra rows
 * are hidden. Tapping a row sends its model to FriendController, with the action chosen by the
 * model's type.
 */
using System.Collections.Generic;
using UnityEngine;

public class FriendListAction : CommonAction {
  /// <summary>
  /// Points to the most recently created panel. Create destroys the previous panel through this
  /// field.
  /// </summary>
  public static FriendListAction instance;

  public static GameObject Create(GameObject parent, int depth) {
    // Only one instance is kept; the old panel is removed before the new panel is built.
    if (instance != null) UnityEngine.Object.DestroyImmediate(FriendListAction.instance.gameObject);

    GameObject obj = GameView.CreatePanel("Friend/List", parent, depth);
    obj.name = "FriendList";
    FriendListAction.instance = obj.AddComponent<FriendListAction>();
    // Init wires the back button and tabs. The friends tab is then highlighted and its rows are
    // drawn.
    obj.GetComponent<FriendListAction>().Init();
    obj.GetComponent<FriendListAction>().UpdateButtons("1");
    obj.GetComponent<FriendListAction>().UpdateUI();

    return obj;
  }

  protected override GameObject Header {
    get {
      return CustomGameObject.FindChild(TopAnchor, "TopPanel/Header");
    }
  }

  /// <summary>
  /// Fetched again from UserFriendModel.GetList on every access, including several times in each
  /// loop pass below.
  /// </summary>
  private List<UserFriendModel> friendList {
    get { return UserFriendModel.GetList(); }
  }

  private List<UserMailModel> requestList {
    get {
      return UserMailModel.GetRequest();
    }
  }

  public void Init() {
    this.UpdateBackButton("Menu", "List");
    this.UpdateButtons();
    this.UpdateFooter();
  }

  /// <summary>
  /// The header shows the current and maximum friend counts, for example "12/50". The search panel
  /// is hidden, and each friend gets a reused or new row at its index.
  /// </summary>
  public void UpdateUI() {
    CustomGameObject
        .FindChild(TopAnchor, "TopPanel/Header/Count")
        .GetComponent<UILabel>()
        .text  = UserModel.myUser.nowFriendCount +"/"
        + UserModel.myUser.maxFriendCount;

    CustomGameObject
        .FindChild(TopAnchor, "TopPanel/Info")
        .SetActive(false);
    // The child count is read before new rows are created, so the hide loop below covers only rows
    // left over from an earlier, longer list. With 8 children and 5 friends, List5 to List7 are
    // hidden.
    int prevLength = Objects.transform.childCount;
    for (int i = 0; i < this.friendList.Count; ++i) {
      GameObject obj = CustomGameObject.FindChild(this.Objects, "List"+ i);
      if (null != obj) {
        obj.SetActive(true);
        obj.GetComponent<FriendButtonAction>().Init(this.friendList[i], i);
        obj.GetComponent<FriendButtonAction>().UpdateUI();
      } else {
        obj = FriendButtonAction.Generate(
            this.Objects, this.friendList[i], i);
        obj.name = "List"+ i;
        obj.SetActive(true);
      }
      // Each row is rebound to its model. The scroll's EndPos then moves to the row's endPos, so
      // after the loop it sits at the last row's end.
      GameView.UpdateButtonAction(
          obj, this.ActionFriend, this.friendList[i], 1);
      CustomGameObject.SetPositionY(
          CustomGameObject.FindChild(ScrollPanel, "EndPos"),
          obj.GetComponent<FriendButtonAction>().endPos);
    }
    for (int i = this.friendList.Count; i < prevLength; ++i) {
      GameObject obj = CustomGameObject.FindChild(this.Objects, "List"+ i);
      if (null != obj) {
        obj.SetActive(false);
      }
    }
  }

  /// <summary>
  /// Uses the same pooling as UpdateUI but lists mail requests and leaves the header count
  /// unchanged.
  /// </summary>
  public void UpdateRequestUI() {
    CustomGameObject
        .FindChild(TopAnchor, "TopPanel/Info")
        .SetActive(false);
    int prevLength = Objects.transform.childCount;
    for (int i = 0; i < this.requestList.Count; ++i) {
      GameObject obj = CustomGameObject.FindChild(this.Objects, "List"+ i);
      if (null != obj) {
        obj.SetActive(true);
        obj.GetComponent<FriendButtonAction>().Init(this.requestList[i], i);
        obj.GetComponent<FriendButtonAction>().UpdateUI();
      } else {
        obj = FriendButtonAction.Generate(
            this.Objects, this.requestList[i], i);
        obj.name = "List"+ i;
        obj.SetActive(true);
      }
      GameView.UpdateButtonAction(
          obj, this.ActionFriend, this.requestList[i], 1);
      CustomGameObject.SetPositionY(
          CustomGameObject.FindChild(ScrollPanel, "EndPos"),
          obj.GetComponent<FriendButtonAction>().endPos);
    }
    for (int i = this.requestList.Count; i < prevLength; ++i) {
      GameObject obj = CustomGameObject.FindChild(this.Objects, "List"+ i);
      if (null != obj) {
        obj.SetActive(false);
      }
    }
  }

  /// <summary>
  /// Shows the search panel, fills in the user's own friend ID, wires the search button and hides
  /// every pooled row.
  /// </summary>
  public void SearchUI() {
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
  /// Searches with GameValue.tempString, which is not set here.
  /// </summary>
  public void ActionSearch() {
    GameCore.instance.StartCoroutine(
        GameCore.instance.LoadC<FriendController>().Search(GameValue.tempString));
  }

  /// <summary>
  /// Tabs pass the ints 1, 2 and 3, which ActionButton turns into strings.
  /// </summary>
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
  }

  /// <summary>
  /// Only the tab equal to param gets the current sprite. The tab 2 badge shows the request count
  /// and is hidden when the count is zero.
  /// </summary>
  public void UpdateButtons(string param) {
    GameView.UpdateAllSprite(
        CustomGameObject.FindChild(TopAnchor, "TopPanel/Window/Button1"),
        param == "1" ? "btn_black_new_current2" : "btn_black_new");
    GameView.UpdateAllSprite(
        CustomGameObject.FindChild(TopAnchor, "TopPanel/Window/Button2"),
        param == "2" ? "btn_black_new_current2" : "btn_black_new");
    GameView.UpdateAllSprite(
        CustomGameObject.FindChild(TopAnchor, "TopPanel/Window/Button3"),
        param == "3" ? "btn_black_new_current2" : "btn_black_new");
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
  /// The tab param is compared through ToString. Any value other than "1", "2" or "3" only resets
  /// all three tab sprites.
  /// </summary>
  public void ActionButton(object param) {
    this.UpdateButtons(param.ToString());
    if (param.ToString() == "1") {
      this.UpdateUI();
    }
    if (param.ToString() == "2") {
      this.UpdateRequestUI();
    }
    if (param.ToString() == "3") {
      this.SearchUI();
    }
  }

  /// <summary>
  /// The exact runtime type decides the action: a friend opens detail, and a mail opens the
  /// response confirm. Any other type does nothing.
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
}

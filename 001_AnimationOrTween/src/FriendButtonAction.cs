/*
 * Draws one row of a friend list or friend request list, using either a friend model or a mail
 * model. The model's castObject is serialized back to JSON and wrapped. Name, login date and unit
 * are read from that wrapper on demand, and both caches are cleared whenever the source changes.
 * UpdateUI draws the unit doll, labels and unit status, then sets the row's height from its line
 * index. GenerateNonButton draws the same row but pins it to a fixed height.
 */
using System;
using UnityEngine;
using MiniJSON;

public class FriendButtonAction : BaseHelperButtonAction {
  /// <summary>
  /// The raw source object. jsonObject_ and unit_ are built lazily from it and must be cleared
  /// every time it is replaced.
  /// </summary>
  private object search;
  private JsonObject jsonObject_;
  private GameUnitModel unit_;

  public static GameObject Generate(
      GameObject parent, UserFriendModel friend, int line) {
    GameObject obj = GameView.CreateParts(PrefabName, parent);
    obj.AddComponent<FriendButtonAction>();
    obj.GetComponent<FriendButtonAction>().Init(friend, line);
    obj.GetComponent<FriendButtonAction>().UpdateUI();

    return obj;
  }

  /// <summary>
  /// Clearing both caches lets a pooled row that is reused for another entry rebuild from the new
  /// source instead of showing the previous one.
  /// </summary>
  public void Init(UserFriendModel friend, int line) {
    this.line   = line;
    this.search = friend.castObject;

    this.jsonObject_ = null;
    this.unit_ = null;
  }

  public static GameObject GenerateNonButton(GameObject parent, object search) {
    GameObject obj = GameView.CreateParts(PrefabName, parent);
    obj.AddComponent<FriendButtonAction>();
    obj.GetComponent<FriendButtonAction>().InitForNonButton(search);
    obj.GetComponent<FriendButtonAction>().UpdateConfirm();

    return obj;
  }

  public void InitForNonButton(object search) {
    this.search = search;

    this.jsonObject_ = null;
    this.unit_ = null;
  }

  public static GameObject Generate(
      GameObject parent, UserMailModel mail, int line) {
    GameObject obj = GameView.CreateParts(PrefabName, parent);
    obj.AddComponent<FriendButtonAction>();
    obj.GetComponent<FriendButtonAction>().Init(mail, line);
    obj.GetComponent<FriendButtonAction>().UpdateUI();

    return obj;
  }

  public void Init(UserMailModel mail, int line) {
    this.line   = line;
    this.search = mail.castObject;

    this.jsonObject_ = null;
    this.unit_ = null;
  }

  /// <summary>
  /// Rows start 120 units below the position given by the base class.
  /// </summary>
  public override int startPos {
    get {
      return base.startPos - 120;
    }
  }

  /// <summary>
  /// Serializes search with MiniJSON once and keeps the wrapper until an Init call clears it.
  /// </summary>
  private JsonObject jsonObject {
    get {
      if (null == this.jsonObject_) {
        this.jsonObject_ = new JsonObject(
            MiniJSON.Json.Serialize(this.search));
      }
      return this.jsonObject_;
    }
  }

  private GameUnitModel gameUnit {
    get {
      if (null == this.unit_) {
        this.unit_ = new GameUnitModel(this.jsonObject.GetObject("unit"));
      }
      return this.unit_;
    }
  }

  private string playerName {
    get {
      return this.jsonObject.GetString("name");
    }
  }

  private string rankDisplay {
    get {
      return "ランク："+ this.jsonObject.GetString("rank");
    }
  }

  /// <summary>
  /// Less than one whole day shows the hour count, or ついさっき when no time has passed. One day or
  /// more shows the day count, capped at 30. For example, 2 days 5 hours gives "2日前", and 45 days
  /// gives "30日前". Thirty minutes gives TotalHours 0.5 and Hours 0, so it shows "0時間前".
  /// </summary>
  private string dateDisplay {
    get {
      DateTime date = XDate.GetDate(this.jsonObject.GetString("date"));
      DateTime today = XDate.NowDate;
      TimeSpan d = today - date;
      string result = string.Empty;
      if (d.Days <= 0) {
        if (d.TotalHours <= 0) {
          result = "ついさっき";
        } else {
          result = d.Hours +"時間前";
        }
      } else {
        int countDay = d.Days;
        if (countDay >= 30) {
          countDay = 30;
        }
        result = countDay +"日前";
      }
      return "最終ログイン："+ result;
    }
  }

  public void UpdateUI() {
    // An existing "Doll" child is reloaded. Otherwise a new doll is created and named "Doll" so
    // later calls find and reuse it.
    GameObject unitDoll = CustomGameObject.FindChild(UnitDollPosObj, "Doll");
    if (null == unitDoll) {
      unitDoll = GameUnitDollAction.Create(UnitDollPosObj, this.gameUnit, 0, 0);
      unitDoll.name = "Doll";
    } else {
      unitDoll.GetComponent<GameUnitDollAction>().Load(this.gameUnit);
    }

    this.PlayerNameLabel.text = this.playerName;
    this.DateLabel.gameObject.SetActive(true);
    this.DateLabel.text = this.dateDisplay;

    SetUnitStatus(this.gameUnit);
    SetFirnd( this.gameUnit);
    FriendPointShow (false);

    // Tapping the doll opens unit detail, but only when the doll carries a UnitDollAction.
    UnitDollAction component = unitDoll.GetComponent<UnitDollAction>();
    if (component!= null) {
      GameView.UpdateButtonAction(
          component.buttonObject, this.ActionFrame, this.gameUnit, 1);
    }
    CustomGameObject.SetPositionY(this.gameObject,startPos - line * (height + 10));
  }

  public void UpdateConfirm() {
    this.UpdateUI();
    // Replaces the line-based Y set by UpdateUI with a fixed 42.
    CustomGameObject.SetPositionY(this.gameObject, 42.0f);
  }

  /// <summary>
  /// A null parameter does nothing. Otherwise it starts the unit detail coroutine on GameCore.
  /// </summary>
  public void ActionFrame(object param) {
    if (null != param) {
      GameCore.instance.StartCoroutine(
          GameCore.instance.LoadC<UnitController>().Detail(
            param as GameUnitModel));
    }
  }
}

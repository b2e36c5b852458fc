/*
 * Fills one friend info panel, showing the unit frame, name, rank and last login, from any object.
 * The object is serialized to JSON and read lazily, like the list rows. Each update call swaps the
 * source and clears both caches before reading. UpdateUI also wires a frame tap that opens helper
 * detail for the unit; UpdateNonButtonUI leaves the frame untouched.
 */
using System;
using UnityEngine;
using MiniJSON;

public class FriendInfoAction : CommonAction {
  private object search;
  private JsonObject jsonObject_;
  private GameUnitModel unit_;

  private JsonObject jsonObject {
    get {
      if (null == this.jsonObject_) {
        this.jsonObject_ = new JsonObject(
            MiniJSON.Json.Serialize(this.search));
      }
      return this.jsonObject_;
    }
  }

  private GameUnitModel unit {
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
  /// Unlike the list row, days are capped at 15 and given the "日前以上" suffix. For example, 20 days
  /// shows "15日前以上" and 7 days shows "7日前". Less than one day shows hours, or ついさット when no time
  /// has passed.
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
        if (countDay >= 15) {
          countDay = 15;
          result = countDay +"日前以上";
        } else {
          result = countDay +"日前";
        }
      }
      return "最終ログイン："+ result;
    }
  }

  /// <summary>
  /// The caches are cleared before the new source is assigned, so the unit, name, rank and date
  /// getters below all read from the new object.
  /// </summary>
  public void UpdateUI(object search) {
    this.jsonObject_ = null;
    this.unit_ = null;
    this.search = search;

    // Wires the frame so a tap calls ActionFrame.
    GameView.UpdateButtonAction(
        CustomGameObject.FindChild(this.gameObject, "Frame"),
        this.ActionFrame,
        1);
    CustomGameObject.FindChild(this.gameObject, "Frame")
        .GetComponent<UnitFrameAction>().SettingForGameUnit(this.unit);

    CustomGameObject.FindChild(this.gameObject, "Name")
        .GetComponent<UILabel>().text = this.playerName;
    CustomGameObject.FindChild(this.gameObject, "Rank")
        .GetComponent<UILabel>().text = this.rankDisplay;
    CustomGameObject.FindChild(this.gameObject, "Time")
        .GetComponent<UILabel>().text = this.dateDisplay;
  }

  public void UpdateNonButtonUI(object search) {
    this.jsonObject_ = null;
    this.unit_ = null;
    this.search = search;

    CustomGameObject.FindChild(this.gameObject, "Frame")
        .GetComponent<UnitFrameAction>().SettingForGameUnit(this.unit);

    CustomGameObject.FindChild(this.gameObject, "Name")
        .GetComponent<UILabel>().text = this.playerName;
    CustomGameObject.FindChild(this.gameObject, "Rank")
        .GetComponent<UILabel>().text = this.rankDisplay;
    CustomGameObject.FindChild(this.gameObject, "Time")
        .GetComponent<UILabel>().text = this.dateDisplay;
  }

  /// <summary>
  /// Uses the cached unit, which belongs to the source most recently passed to an update call.
  /// </summary>
  public void ActionFrame() {
    GameCore.instance.StartCoroutine(
        GameCore.instance.LoadC<UnitController>().DetailForHelper(this.unit));
  }
}

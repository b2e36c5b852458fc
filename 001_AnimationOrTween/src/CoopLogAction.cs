/*
 * Builds one row of the co-op room log from a user action. System actions, own messages and other
 * users' messages get different prefabs, x offsets and text, and a row can also spawn a scrolling
 * banner in the battle screen.
 */
using UnityEngine;

public class CoopLogAction : CommonObjectAction {
  int type = 3;

  public override int margin{get{return 20;}}
  public override int topHideY{get{return 768;}}

  private CoopUserRoomActionModel coopUserRoomAction;

  public static GameObject Generate(GameObject parent, CoopUserRoomActionModel coopUserRoomAction ,bool logMove = false) {

    // Action types 1 to 19 are system rows (3); others are own (2) when the user id matches the
    // logged-in user, else another user's (1). So actionType 25 from someone else loads Coop/Log1.
    int logType = 3;
    if (coopUserRoomAction.actionType >= 1 && coopUserRoomAction.actionType <= 19) {
      //システム 
      logType = 3;
    } else {
      if (coopUserRoomAction.userId == UserModel.myUser.userId) {
        //自分
        logType = 2;
      } else {
        //他か
        logType = 1;
      }
    }

    GameObject obj = GameView.CreateParts ("Coop/Log" + logType, parent);
    obj.GetComponent<UISprite> ().enabled = true;
    obj.GetComponent<UISprite> ().spriteName = "";
    obj.name = "";


    if (logType == 1) {
      // Other users' rows move left to -65 and own rows right to 45; system rows keep the prefab's
      // x.
      CustomGameObject.SetPositionX (obj, -65);
    } else if (logType == 2) {
      CustomGameObject.SetPositionX (obj, 45);
    }

    if (obj == null)
      return null;

    CoopLogAction coopLogAction = obj.AddComponentSafe<CoopLogAction> ();
    coopLogAction.Setting (logType, coopUserRoomAction);
    coopLogAction.UpdateUI (logMove);
    return obj;
  }

  /// <summary>
  /// Wraps the name in NGUI color tags, one color for the current user and another for everyone
  /// else.
  /// </summary>
  public string userName{
    get{
      string s = string.Empty;
      if(coopUserRoomAction.userId == UserModel.myUser.userId){
        s+="[fb6b58]";
      }else{
        s+="[6ae4dd]";
      }

      s+= coopUserRoomAction.userName + "[-]";
      return s;
    }
  }

  public bool isMe = false;

  public void Setting(int type, CoopUserRoomActionModel coopUserRoomAction){
    this.type = type;
    this.isMe = coopUserRoomAction.userId == UserModel.myUser.userId;
    this.coopUserRoomAction = coopUserRoomAction;
  }

  public void UpdateUI(bool logMove = false){
    string text = string.Empty;
    if (type == 1 || type == 2) {
      text = coopUserRoomAction.message;
      CustomGameObject.FindChild (gameObject, "Text2").GetComponent<UILabel> ().text = userName;
    } else if (type == 3) {
      // Only types 1 (damage, with the amount in a yellow tag) and 11 (joining) produce system
      // text; other system types leave the label empty.
      if (coopUserRoomAction.actionType == 1) {
        text += userName + "が\n敵に[ffff00]" + coopUserRoomAction.damage.ToString() + "ダメージ[-]を与えた！";
      } else if (coopUserRoomAction.actionType == 11) {
        text += userName + "が\n参戦！";
      } 
    }
    CustomGameObject.FindChild (gameObject, "Text").GetComponent<UILabel> ().text = text;
    // Zero-padded hour and minute, so 9:05 shows as 09:05.
    CustomGameObject.FindChild (gameObject, "Time").GetComponent<UILabel> ().text = coopUserRoomAction.create.GetDate().Hour.ToString("D2") + ":" + coopUserRoomAction.create.GetDate().Minute.ToString("D2");

    // Chat rows prefix the colored name and a full-width colon; system rows pass their sentence
    // unchanged.
    if(logMove){
      string str = string.Empty;
      if(type == 1 || type == 2){
        str = userName + "：" + text;
      }else{
        str = text;
      }
      CoopLogMoveAction.Create(BattleAction.Instance.EnemyPanel, str);
    }
  }

}

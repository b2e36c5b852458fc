/*
 * Runs banners that scroll from right to left over a parent panel. Each Create spawns the prefab,
 * flattens the text to one line, adds the banner to a shared static list and starts Play. Play
 * waits a frame, sets the tween path and starts it. Banners stack downward by how many are live,
 * and each leaves the list when its tween stops or it is destroyed.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CoopLogMoveAction : MonoBehaviour {
  /// <summary>
  /// Static, so it is shared by all banners and shrinks as banners finish or are destroyed.
  /// </summary>
  static List<GameObject> logList = new List<GameObject>();

  int type = 3;
  private CoopUserRoomActionModel coopUserRoomAction;

  public static GameObject Create(GameObject parent, CoopUserRoomActionModel coopUserRoomAction) {
    GameObject obj = GameView.CreateParts ("Coop/CoopLogMove", parent);
    CoopLogMoveAction coopLogMoveAction = obj.GetComponent<CoopLogMoveAction>();

    int logType = 3;
    // Same classification as the room log: types 1 to 19 are system, otherwise own or another
    // user's by user id.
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

    // ログ設定
    coopLogMoveAction.Setting(logType, coopUserRoomAction);
    // テキスト取得
    string str = coopLogMoveAction.LogText();
    // 初期化
    coopLogMoveAction.Init(str);
    // logListに保持
    logList.Add(obj);

    return obj;
  }

  public static GameObject Create(GameObject parent, string str) {
    GameObject obj = GameView.CreateParts ("Coop/CoopLogMove", parent);
    CoopLogMoveAction coopLogMoveAction = obj.GetComponent<CoopLogMoveAction>();

    // 初期化
    coopLogMoveAction.Init(str);
    // logListに保持
    logList.Add(obj);

    return obj;
  }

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

  public void Setting(int type, CoopUserRoomActionModel coopUserRoomAction){
    this.type = type;
    this.coopUserRoomAction = coopUserRoomAction;
  }
  /// <summary>
  /// Reads type and the model, so Setting must run first; for chat it also writes the colored name
  /// into Text2.
  /// </summary>
  private string LogText() {
    string text = string.Empty;
    if (type == 1 || type == 2) {
      text = coopUserRoomAction.message;
      CustomGameObject.FindChild(gameObject, "Text2").GetComponent<UILabel>().text = userName;
    } else if (type == 3) {
      if (coopUserRoomAction.actionType == 1) {
        text += userName + "が\n敵に[ffff00]" + coopUserRoomAction.damage.ToString() + "ダメージ[-]を与えた！";
      } else if (coopUserRoomAction.actionType == 11) {
        text += userName + "が\n参戦！";
      }
    }
    return text;
  }

  private TweenPosition twPos;
  private UILabel logLabel;
  private int maxWidth;

  private void Init(string str){
    twPos = gameObject.GetComponent<TweenPosition> ();
    logLabel = CustomGameObject.FindComponent<UILabel> (gameObject, "Label");

    // 改行コードを排除する
    str = str.Replace("\n", "").Replace("\r", "");
    
    logLabel.text = str;
    // Label幅取得のために1フレーム待って初期化
    StartCoroutine (Play ());
  }
  // 初期化する
  private IEnumerator Play() {
    // Labelの高さや文字数がダイナミックに決まるため、1フレーム待つ。
    yield return null;

    // 位置設定
    SetPlayPosition();
    twPos.PlayForward ();
  }
  // 再生位置を設定する
  private void SetPlayPosition() {
    // スクリーンサイズ＋バナー幅を最大表示Xとする 
    maxWidth = logLabel.width + Screen.width + 50;
    // TweenPosiotionのX位置設定
    twPos.to.x = -maxWidth;
    // With a label 300 wide on a screen 1080 wide, maxWidth is 1430 and the tween ends at x -1430.
    // The start x gains a random 0 to 100.
    twPos.from.x = twPos.from.x + Random.Range (0f, 100f);
    // 開始時間
    twPos.delay =  Random.Range(0f, 1f);

    // Y座標方向
    float yPos = CustomGameObject.LocalPosition (gameObject).y;
    // The count already includes this banner, since Create adds it before Play runs, so even the
    // first banner drops one step: with fontSize 20 and two live banners, y falls by 60.
    int count = logList.Count;
    yPos -= (count * (logLabel.fontSize + 10));
    twPos.to.y = yPos;
    twPos.from.y = yPos;    
  }


  void Update(){
    // When the TweenPosition is no longer active and enabled, as after a one-shot tween finishes,
    // the banner leaves the list and is destroyed.
    if (gameObject.activeSelf && !twPos.isActiveAndEnabled) {
      logList.Remove(gameObject);
      Destroy(gameObject);
    }
  }

  /// <summary>
  /// Covers banners destroyed another way, such as with their parent, so the stacking count stops
  /// including them.
  /// </summary>
  void OnDestroy(){
    logList.Remove(gameObject);
  }

}

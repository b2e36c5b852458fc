/*
 * Shows mission-clear popups one at a time from a static queue. AddList queues mission ids in
 * sorted order, and the CheckMissionClearWindow coroutine waits for any fade to finish, then
 * repeatedly takes the first id, opens a window through Create and waits until that window's isEnd
 * turns true. Create picks a full detail window, a short notice or, without a mission, a generic
 * warning. isEnd is set on close and on destroy, which is the signal the queue waits for.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


/// <summary>ミッション達成ウインドウ</summary>
public class OrderDetailWindowAction : CommonWindowAction {



  // 2016 09 13 ミッションデータ表示
  protected MasterMissionModel masterMission;

  /// <summary>
  /// Polled by CheckMissionClearWindow to know when the shown window is gone and the next may open.
  /// </summary>
  protected bool isEnd = false;

  ~OrderDetailWindowAction() {
    isEnd = true;
  }

  void OnDestroy() {
    isEnd = true;
  }



  /// <summary>
  /// Static, so one queue and one busy flag serve every instance; the flag stops a second drain
  /// loop from starting.
  /// </summary>
  static bool isMissionClearWindow = false;
  static List<int> nextList = new List<int>();
  public static void AddList(int missionId){
    nextList.Add(missionId);
    // Normal missions are ordered before the others, then by ascending id; ids without a mission
    // are placed last.
    if(nextList.Count >= 2){      
      // Example: ids 5 (not normal), 3 (normal) and 9 (no mission found) sort to 3, 5, 9. Each
      // comparison searches the master data for both ids.
      nextList.Sort((x,y)=>{
        var a = MasterMissionModel.Find(mas => mas.id == x);
        var b = MasterMissionModel.Find(mas => mas.id == y);
        // When both ids lack a mission the raw ids are compared instead.
        if(a == null || b == null){
            if(a == b){
                return x - y;
            }
            return a == null ? 1 : -1;
        }
        if(a.isNormalMission != b.isNormalMission){
            return !a.isNormalMission ? 1 : -1;
        }

        return a.id - b.id;
      });
    }
  }
  // ミッションクリア以外の際には、リストに入れないようにしてください。
  static OrderDetailWindowAction GetNextList(){
    if(nextList.Count <= 0){
      return null;
    }
    // The mission can be null when the id is not found, in which case Create shows the generic
    // warning. The window goes under GameCore's front object at depth 7100 before the id is
    // removed.
    var missionId = nextList[0];
    var mission = MasterMissionModel.Find(x => x.id == missionId);
    var obj = OrderDetailWindowAction.Create(GameCore.instance.Front,7100,mission);
    nextList.RemoveAt(0);
    return obj.GetComponent<OrderDetailWindowAction>();
  }
  static int GetNextListCount(){
    return nextList.Count;
  }

  public static IEnumerator CheckMissionClearWindow(){
    // Any of the three checks ends the coroutine without touching the queue.
    if(!SingletonMonoBehaviour<GameManager>.Instance.isEnableMissionClear){
      yield break;
    }
    if(isMissionClearWindow){
      yield break;
    }
    if(UserModel.myUser.isTutorial){  // チュートリアルの場合はとばす
      yield break;
    }
    // フェード終わるまで待機
    yield return new WaitUntil(()=>{
      return ! GameCore.instance.isFade();
    });

    //リストに入っているものがある場合
    isMissionClearWindow = true;
    // The busy flag is set before the first window opens so another call during the loop exits
    // early; it is cleared once the queue is empty.
    var act = GetNextList() as OrderDetailWindowAction;
    while(act != null){
      yield return new WaitUntil(()=>{
        // Blocks until the current window sets isEnd, so at most one popup from this loop is open
        // at a time.
        return act.isEnd;
      });
      act = GetNextList() as OrderDetailWindowAction;
    }
    isMissionClearWindow = false;
  }


  // 2016 01 15 ミッション画面で呼び出す。

  /// <summary>ミッションウインドウ開く 2016 01 15 加筆</summary>
  public static GameObject Create(GameObject parent, int depth = -1, MasterMissionModel mission = null) {
    if(mission == null){
      // Without a mission a plain warning is shown; this component is added so its OnDestroy sets
      // isEnd when the warning goes away.
      var aa = WarningAction.Create("ミッション達成","ミッションを達成したのでミッション画面にて確認しましょう！",depth);
      aa.AddComponent<OrderDetailWindowAction>();
      return aa;
    }
    GameObject obj;
    // 以下ミッションがあること前提の記述
    if(mission.isDetailWindow){
     obj = GameView.CreateUIPanel<OrderDetailWindowAction>("Window/OrderDetailWindow", parent, depth);

      var act = obj.GetComponent<OrderDetailWindowAction>();

      if (act != null) {// 2016 09 13 ここ完成
        act.masterMission = mission;
        act.Init();
        act.SingleMode();
        act.PlayWindow();
        SoundManager.Instance.PlaySE(9);
      }
      return obj;

    }
    // 2016 09 13 通知ウインドウ作る
      // 他はこちらじゃなくお知らせを表示してやるかな
     obj = GameView.CreateUIPanel<OrderDetailWindowAction>("Window/Nortice", GameCore.instance.Front, depth);
      var act2 = obj.GetComponent<OrderDetailWindowAction>();
      if (act2 != null) {

        act2.masterMission = mission;
        var title = mission.name;
        // The notice panel skips Init; it closes through Update once its window sprite's alpha
        // reaches 0.
        act2.TitleLabel.text = "[u][i][FFFF00]ミッションクリア！[-][/i][/u]" + "\n\n" + title;
        UISpriteCustom.AdjustHeightAndWidth(act2.Window.GetComponent<UISprite>(), act2.TitleLabel, 50);
        SoundManager.Instance.PlaySE(9);
      }

    return obj;

  }

  // ミッション詳細
  UILabel MissionDetailLabel{
    get{ return CustomGameObject.FindComponent<UILabel>(Window, "MissionDetail/Detail"); }
  }
  // 報酬種類
  UILabel PresentDetailLable{
    get{ return CustomGameObject.FindComponent<UILabel>(Window, "MissionPresent/RewardLabel"); }
  }
  // 報酬種類アイコン
  UISprite PresentIconScprite{
    get{ return CustomGameObject.FindComponent<UISprite>(Window, "MissionPresent/RewardIcon"); }
  }
  // 報酬種類ランク
  UISprite PresentRankScprite{
    get{ return CustomGameObject.FindComponent<UISprite>(Window, "MissionPresent/RewardIcon/Rank"); }
  }
  
  GameObject UnitPos{
    get { return CustomGameObject.FindChild(Window, "MissionDetail/UnitPosition"); }
  }

  // その他説明
  UILabel OtherDetailLabel{
    get{ return CustomGameObject.FindComponent<UILabel>(Window, "MissionDetail/OtherText"); }
  }

  GameObject NormalObject{
    get{ return CustomGameObject.FindChild(Window, "CharaNormal"); }
  }

  GameObject DailyObject{
    get{ return CustomGameObject.FindChild(Window, "CharaDairy"); }
  }

  GameObject EventObject{
    get{ return CustomGameObject.FindChild(Window, "CharaEvent"); }
  }
  
  GameObject RecordObject{
    get{ return CustomGameObject.FindChild(Window, "CharaRecord"); }
  }

  // 初期化
  public override void Init() {
    // 基礎処理
    // ボタンタイトル名
    base.Init();

    // ボタンアクション格納
    callbackOK = OnPressPresent;
    // Create assigns masterMission before calling Init, so this branch fills the details; the base
    // setup and OK callback apply either way.
    if (masterMission != null) {
      // Builds a yellow italic category heading, then the mission name with its line breaks
      // removed.
      var detail = CustomString.ToItalic(CustomString.ToYellow("[ " + masterMission.categoryName + "ミッション ]\n"));

      detail += " " + CustomString.RemoveNewLine(masterMission.name); // ★を消す
      MissionDetailLabel.text = detail;
      OtherDetailLabel.text = OtherDetailText;
      // 2016 03 28 ここから


      // 付加させるや否や読み込む処理(ここから)
      var gameReward = masterMission.rewardInfo;
      PresentDetailLable.text = gameReward.displayName;  // 2016 03 16

      // ユニット報酬の場合はユニットの画像を表示するよう修正
      var unitAtlas = gameReward.unitAtlasName;

      // Unit rewards switch the icon to the unit atlas and sprite; all other rewards let the
      // reward model set the icon.
      if(unitAtlas != null){

        PresentIconScprite.atlas = unitAtlas;
      
        GameView.UpdateAllSprite(PresentIconScprite.gameObject, gameReward.unitSpriteName); // 2016 04 02 ここでユニットの画像を読み込みしていく方式に換装
      } else {
        gameReward.ChangeIconSprite(PresentIconScprite.gameObject.GetComponent<UISprite>());
      }

      PresentRankScprite.spriteName = gameReward.rareSpriteName;

      // 付加させるや否や読み込む処理(ここまで)


      // 各種ミッションキャラ作成
      InitChara();



      // 2016 03 28 ここまで
    }

  }

  // ミッションにより、画像表示を変更
  void InitChara() {
    // Only the normal image is reset; the record, daily and event images keep the prefab state.
    // Categories 1 to 4 show normal, record, daily and event, and other values show none.
    NormalObject.SetActive(false);

    if (masterMission != null) {
      // ここで表示を切り替え
      switch (masterMission.category) {
        case 1:
          NormalObject.SetActive(true);
          break;
        case 2:
          RecordObject.SetActive(true);
          break;
        case 3:
          DailyObject.SetActive(true);
          break;
        case 4:
          EventObject.SetActive(true);
          break;

        default:
          break;
      }


    }


  }


  // 「景品へ」ボタンが押された際に呼ばれる処理
  public void OnPressPresent() {
    // Closing first sets isEnd so the queue can move on, then the order data loads on GameCore's
    // instance.
    ActionClose();
    GameCore.instance.StartCoroutine(GameCore.instance.LoadC<HomeController>().OrderDataLoad());
  }

  // 閉じる
  public override void ActionClose() {
    // isEnd is set before Destroy so a waiting coroutine sees it at its next check.
    isEnd = true;
    Destroy(gameObject);
  }

  // 2016 01 12 ミッションがクリアしていない場合、永久に動かないので、動かないようにした
  void Update() {
    // Notice windows, which have a mission but no detail window, close themselves once the window
    // sprite's alpha falls to 0.
    if (masterMission != null && ! masterMission.isDetailWindow && Window.GetComponent<UISprite>().alpha <= 0) {
      ActionClose();
    }
  }

  // その他詳細文章
  string OtherDetailText {
    get {
    
      // Always returns an empty string, so the extra detail label is blank.
      string str = string.Empty;


      return str;
    }
  }

  /// <summary>
  /// These overrides supply the base window's title and its OK and cancel button texts.
  /// </summary>
  protected override string title {
    get{ return "ミッション達成"; }
  }
  
  protected override string buttonTextOK {
    get{ return "プレゼントへ"; }
  }
  protected override string buttonTextNG {
    get{ return "閉じる"; }
  }






}

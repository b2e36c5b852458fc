/*
 * Runs the rank battle challenge screen. Create instantiates the panel and reuses or adds this
 * component. Init then stacks the sub-panel depths and hides the message panel, after which
 * UpdateUI binds the message and difficulty buttons and sets the background. The message button
 * fetches challenge messages from the server and pages through them in MessagePanel, one tap at a
 * time. The difficulty buttons start ArenaController.Challenge, and the header shows five BP icons
 * from the user's current arena BP.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ArenaChallengeInfoAction : CommonUIAction{

  int page;
  List<string> messages = new List<string> ();

  /// <summary>
  /// ダンジョン難易度選択を作成する
  /// </summary>
  public static GameObject Create(GameObject parent, int depth) {
    GameObject gameObject = GameView.CreatePanel("Arena/ArenaChallengeInfo_New", parent, depth);
    ArenaChallengeInfoAction action = gameObject.GetComponent<ArenaChallengeInfoAction> ();
    if (action == null) {
      action = gameObject.AddComponent<ArenaChallengeInfoAction> ();
    }
    action.Init ();
    action.UpdateUI();
    return gameObject;
  }

  public override void UpdateHeader() {
    // Icon n is on when arenaNowBp exceeds n-1. With arenaNowBp 3, Bp1 to Bp3 are on and Bp4 and
    // Bp5 are off.
    CustomGameObject.FindChild(Header, "BpBase/Bp1").GetComponent< UISprite>().spriteName
      = UserModel.myUser.arenaNowBp <= 0 ? "header_bp_off" : "header_bp_on";
    CustomGameObject.FindChild(Header, "BpBase/Bp2").GetComponent< UISprite>().spriteName
      = UserModel.myUser.arenaNowBp <= 1 ? "header_bp_off" : "header_bp_on";
    CustomGameObject.FindChild(Header, "BpBase/Bp3").GetComponent< UISprite>().spriteName
      = UserModel.myUser.arenaNowBp <= 2 ? "header_bp_off" : "header_bp_on";
    CustomGameObject.FindChild(Header, "BpBase/Bp4").GetComponent< UISprite>().spriteName
      = UserModel.myUser.arenaNowBp <= 3 ? "header_bp_off" : "header_bp_on";
    CustomGameObject.FindChild(Header, "BpBase/Bp5").GetComponent< UISprite>().spriteName
      = UserModel.myUser.arenaNowBp <= 4 ? "header_bp_off" : "header_bp_on";

    UpdateBackButton("Arena", "Top");
  }

  GameObject MessagePanel{
    get { 
      // Looked up under BottomAnchor on every access.
      return CustomGameObject.FindChild (BottomAnchor, "MessagePanel");
    }
  }

  public void ActionMessage(){
    // Resets paging so a second tap starts again from the first message.
    page = 0;
    messages = new List<string> ();
    StartCoroutine (ExecuteMessage ());
  }

  public IEnumerator ExecuteMessage(){
    // Clicks stay blocked until the messages are shown and the panel is open, or the list is empty.
    GameCore.instance.ActiveClick(false);
    yield return null;
    // Requests scene message/challenge with the game key and waits for the reply. A null result
    // from the error check ends the coroutine.
    GameApi gameApi = new GameApi ();
    gameApi.AddParam ("scene", "message/challenge");
    gameApi.AddParam ("game_key", GameValue.gameKey);
    yield return StartCoroutine (CommonController.ExecuteAndNowLoad (gameApi, false));
    JsonObject json = CommonController.CheckErrorStatusAndMaintenance (gameApi, 0, false);
    if (json == null) {
      yield break;
    }
    messages = json.GetListToString ("message");
    if (messages.Count == 0) {
      GameCore.instance.ActiveClick (true);
      yield break;
    }
    yield return null;
    // The panel is opened only after the list is filled and found non-empty, so UpdateMessage can
    // index page 0.
    MessagePanel.SetActive (true);
    UpdateMessage ();
    yield return null;
    GameCore.instance.ActiveClick (true);
  }

  void UpdateMessage(){

    CustomGameObject.FindChild (MessagePanel, "Label").GetComponent<UILabel> ().text = messages [page];
    GameView.UpdateButtonAction(CustomGameObject.FindChild(MessagePanel, "Sprite"), new GameCore.Callback(NextMessage), 1);
  }

  public void NextMessage(){
    // With two messages, taps move page to 1 and then to 2; page 2 reaches Count, so the panel
    // closes.
    page += 1;
    if(messages.Count <= page ){
      MessagePanel.SetActive (false);
    }else{
      UpdateMessage ();
    }
  }

  public void Init(){

    // Depths stack above this panel: scroll +1, main +2, top +3, bottom +4 and the message panel
    // +5, so messages draw over everything else.
    MainPanel.GetComponent<UIPanel> ().depth = gameObject.GetComponent<UIPanel> ().depth + 2;
    ScrollPanel.GetComponent<UIPanel> ().depth = gameObject.GetComponent<UIPanel> ().depth + 1;
    CustomGameObject.FindChild(TopAnchor, "TopPanel").GetComponent<UIPanel>().depth = gameObject.GetComponent<UIPanel> ().depth + 3;
    CustomGameObject.FindChild(BottomAnchor, "BottomPanel").GetComponent<UIPanel>().depth = gameObject.GetComponent<UIPanel> ().depth + 4;
    MessagePanel.GetComponent<UIPanel> ().depth = gameObject.GetComponent<UIPanel> ().depth + 5;
    MessagePanel.SetActive (false);


  }
  /// <summary>
  /// UIを更新する
  /// </summary>
  public void UpdateUI() {
    GameObject objInfo = CustomGameObject.FindChild (BottomAnchor, "BottomPanel/Info");
    GameView.UpdateButtonAction(CustomGameObject.FindChild(objInfo, "Message"), new GameCore.Callback(ActionMessage), 1);
    UpdateButtons();
    UpdateInfo();
    UpdateBg();
  }

  private void UpdateButtons() {
    GameObject obj = Objects;
    // The three buttons pass 2, 3 and 4 as the difficulty value to ActionDifficulty.
    GameView.UpdateButtonAction(CustomGameObject.FindChild(obj, "Button1"), new GameCore.CallbackAndParam(ActionDifficulty), 2, 1);
    GameView.UpdateButtonAction(CustomGameObject.FindChild(obj, "Button2"), new GameCore.CallbackAndParam(ActionDifficulty), 3, 1);
    GameView.UpdateButtonAction(CustomGameObject.FindChild(obj, "Button3"), new GameCore.CallbackAndParam(ActionDifficulty), 4, 1);
  }

  public void ActionDifficulty(object difficulty) {
    // Started on GameCore's instance rather than on this component, so the coroutine keeps running
    // if this panel's object is destroyed or disabled.
    GameCore.instance.StartCoroutine(GameCore.instance.LoadC<ArenaController>().Challenge(difficulty));
  }

  public void ActionInfo() {
    GameCore.instance.StartCoroutine(GameCore.instance.LoadC<ArenaController>().Infomation());
  }

  private void UpdateInfo(){
  }

  /// <summary>
  /// 背景を更新する
  /// </summary>
  void UpdateBg() {
    // Uses the bg_30 atlas and its main sprite, as the battle start screen does.
    CustomGameObject.FindChild(gameObject, "Bg").GetComponent<UISprite>().atlas = GameCore.instance.CreateAtlas("bg_30",false).GetComponent<UIAtlas>();
    CustomGameObject.FindChild(gameObject, "Bg").GetComponent<UISprite>().spriteName = "main";
  }

  public override string GetTitleName() {
    return "ランクバトル";
  }
}

/*
 * Shows the co-op list screen as one panel with three tabs: events that are challenges or have
 * show type 1, all help entries, and history entries whose entry status is 2. A fourth mode shows
 * help entries fetched by the detail button. Create tears down any earlier panel, then runs Init,
 * Setting and UpdateUI in that order. Tab presses go through ActionButton, which stores selectType
 * and runs ReloadList to clear and rebuild the rows. Each build stacks rows top-down by their
 * heights and margins, then resets the grid cell height from the base read in Init.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CoopListAction : CommonUIAction {
  /// <summary>
  /// Holds the latest panel; Create destroys the previous one's GameObject before replacing it, so
  /// calls through Create leave at most one list alive.
  /// </summary>
  public static CoopListAction instance;

  /// <summary>
  /// Help entries parsed from the detail button's server response; null until that response
  /// arrives, and the row source when selectType is 4.
  /// </summary>
  List<CoopGameHelpModel> searchCoopGameHelpList;

  public static GameObject Create(GameObject parent,int selectType,int depth){
  	if (instance != null) DestroyImmediate(instance.gameObject);
    GameObject obj =  GameView.CreateUIPanel<CoopListAction> ("Coop/CoopList", parent, depth);
    instance = obj.GetComponent<CoopListAction>();
    // Init must come first: it reads the grid's cell height into gridHeight before any list build
    // changes that height.
    obj.GetComponent<CoopListAction>().Init();
    obj.GetComponent<CoopListAction>().Setting(selectType);
    obj.GetComponent<CoopListAction>().UpdateUI();
    return obj;
  }

  /// <summary>
  /// Active tab: 1 events, 2 help, 3 history, 4 fetched help; any other value makes UpdateList
  /// build no rows.
  /// </summary>
  int selectType = 1;
  public void Setting(int selectType){
    this.selectType = selectType;
  }

  public override GameObject ScrollPanel{
    get{
      return CustomGameObject.FindChild(MainPanel,"ScrollPanel");
    }
  }


  GameObject BottomPanel{
    get{
      return CustomGameObject.FindChild (BottomAnchor, "BottomPanel");
    }
  }
  public List<CoopMasterEventModel> coopMasterEvents {
    get{
      return CoopMasterEventModel.FindAll (delegate(CoopMasterEventModel x) {
        return x.isChallenge || x.conditionShowType == 1;
      });
    }
  }
  /// <summary>
  /// True when the filtered event list holds at least one non-null entry; an empty list gives
  /// false.
  /// </summary>
  public bool isStartEvent {
    get{
      foreach (var val in coopMasterEvents) {
        if(val != null) return true;
      }
      return false;
    }
  }
  public List<CoopGameHelpModel> coopGameHelp {
    get{
      return CoopGameHelpModel.FindAll (delegate(CoopGameHelpModel x) {
        return true;
      });
    }
  }
  public List<CoopGameHistoryModel> coopGameHistory {
    get{
      return CoopGameHistoryModel.FindAll (delegate(CoopGameHistoryModel x) {
        return true;
      });
    }
  }

  GameObject Window{
    get{
      return CustomGameObject.FindChild(TopAnchor,"Window");
    }
  }

  /// <summary>
  /// Base cell height; builds set the grid from this value, not from the grid's current height, so
  /// switching tabs never stacks the +40 offset. The default 150 stays only if the grid is missing
  /// in Init.
  /// </summary>
  float gridHeight = 150;

  public void Init(){
    BottomPanel.SetActive (false);
    GameValue.selectHelper = -1;
    InitScrollPanel ();

    UIGrid uIGrid = ScrollGrid;
    if (uIGrid != null)
      gridHeight = uIGrid.cellHeight;
  }

  /// <summary>
  /// Orders the child panels above the root panel's depth: scroll +1, main +2, bottom +3. With root
  /// depth 10 they get 11, 12 and 13, so the bottom panel draws over the main panel, which draws
  /// over the list.
  /// </summary>
  void SetDepth(){
    MainPanel.GetComponent<UIPanel> ().depth = this.gameObject.GetComponent<UIPanel> ().depth + 2;
    ScrollPanel.GetComponent<UIPanel> ().depth = this.gameObject.GetComponent<UIPanel> ().depth + 1;
    BottomPanel.GetComponent<UIPanel> ().depth = this.gameObject.GetComponent<UIPanel> ().depth + 3;
  }

  public void UpdateUI(){
    UpdateList ();
    UpdateButtons ();
    UpdateMainBg ();
  }

  public override void UpdateMainBg ()
  {
    CustomGameObject.FindChild (this.gameObject, "Bg").GetComponent<UISprite>().atlas= GameCore.instance.CreateAtlas("bg_37", false).GetComponent<UIAtlas>();
    CustomGameObject.FindChild (this.gameObject, "Bg").GetComponent<UISprite>().spriteName = "main";
  }

  public override void UpdateHeader ()
  {
    if (CommonHeaderAction != null) {
      CommonHeaderAction.SetCpBase ();
    }
  }

  public void UpdateButtons(){
    // The callback reads the game_help2 list from the JSON result, wraps each item as a help
    // model, stores the list and switches to mode 4 to show it.
    GameView.UpdateButtonAction (CustomGameObject.FindChild (BottomAnchor, "DetailWindow/Button"), delegate {
      GameCore.instance.StartCoroutine(GameCore.instance.LoadC<BattleUnionController>().CoopCode(delegate(object obj) {
        List<CoopGameHelpModel> list = new List<CoopGameHelpModel>();
        foreach (object item in ((JsonObject)obj).GetList("game_help2")) {
          list.Add(new CoopGameHelpModel(item));
        }
        searchCoopGameHelpList = list;
        ActionButton(4);
      }));
    },2000);
    GameView.UpdateButtonAction (CustomGameObject.FindChild (Window, "Button1"),new GameCore.CallbackAndParam(ActionButton),1,1);
    GameView.UpdateButtonAction (CustomGameObject.FindChild (Window, "Button2"),new GameCore.CallbackAndParam(ActionButton),2,1);
    GameView.UpdateButtonAction (CustomGameObject.FindChild (Window, "Button3"),new GameCore.CallbackAndParam(ActionButton),3,1);

    GameView.UpdateButtonAction (CustomGameObject.FindChild (BottomAnchor, "TutorialButton"),new GameCore.Callback(ActionTutorialButton),1);

    // Button1 passes type 1, which has no count source, so its Count child is always switched off.
    SetShowButtonCount(CustomGameObject.FindChild (Window, "Button1"),1);
    SetShowButtonCount(CustomGameObject.FindChild (Window, "Button2"),2);
    SetShowButtonCount(CustomGameObject.FindChild (Window, "Button3"),3);
  }

  /// <summary>
  /// Shows the button's Count child only when its source list is non-empty; a button without that
  /// child is left unchanged.
  /// </summary>
  void SetShowButtonCount(GameObject button,int type){
    GameObject obj = CustomGameObject.FindChild (button, "Count");
    
    
    int count = 0;
    if(obj!=null){
      
      if(type==3){
        count = coopGameHistory.Count;
      }else if(type==4){
        count = searchCoopGameHelpList.Count;
      }else if(type==2){
        count = coopGameHelp.Count;
      }
      
      if(count>0){
        obj.SetActive(true);
      }else{
        obj.SetActive(false);
      }
    }
  }

  /// <summary>
  /// Matches by string form, so both the int 1 and the string "1" select tab 1; values other than 1
  /// to 4 do nothing.
  /// </summary>
  public void ActionButton(object param){
    if(param.ToString()==("1")){
      selectType = 1;
      StartCoroutine(ReloadList());
    }else if(param.ToString()==("2")){
      selectType = 2;
      StartCoroutine(ReloadList());
    }else if(param.ToString()==("3")){
      selectType = 3;
      StartCoroutine(ReloadList());
    }else if(param.ToString()==("4")){
      selectType = 4;
      StartCoroutine(ReloadList());
    }
  }

  /// <summary>
  /// Blocks input for the whole rebuild: clicks go off, every row is removed and the scroll view
  /// reset, then one frame passes before rows are rebuilt and another before clicks return.
  /// </summary>
  public IEnumerator ReloadList(){
    GameCore.instance.ActiveClick (false);
    CustomGameObject.AllClearChildImmediate (Objects);
    scrollView.ResetPosition ();
    yield return null;
    UpdateList ();
    yield return null;
    GameCore.instance.ActiveClick (true);
  }

  /// <summary>
  /// Mode 4 reuses the help builder, which picks searchCoopGameHelpList itself; Button2 lights up
  /// for both 2 and 4.
  /// </summary>
  void UpdateList(){
    if (selectType == 1) {
      UpdateSelect1List();
    }
    else if(selectType == 2){
      UpdateSelect2List();
    }
    else if(selectType == 3){
      UpdateSelect3List();
    }
    else if(selectType == 4){
      UpdateSelect2List();
    }

    GameView.UpdateAllSprite (CustomGameObject.FindChild(Window, "Button1"), (selectType != 1) ? "btn_01_off" : "btn_01_on");
    GameView.UpdateAllSprite (CustomGameObject.FindChild(Window, "Button2"), (selectType != 2 && selectType != 4) ? "btn_01_off" : "btn_01_on");
    GameView.UpdateAllSprite (CustomGameObject.FindChild(Window, "Button3"), (selectType != 3) ? "btn_01_off" : "btn_01_on");

  }

  void UpdateSelect1List(){
    //オブジェクトの表示
    GameObject beforeObject = null;
    // Rows are looked up by the name Show plus index, so a row left from an earlier build is
    // reactivated and refilled, not duplicated; after ReloadList every row is new.
    for (int i = 0; i < coopMasterEvents.Count; i++) {
      GameObject obj = CustomGameObject.FindChild(Objects, "Show"+ i);
      if(obj == null){
        obj = CoopButton1Action.Generate(Objects, coopMasterEvents[i]);
        // A failed Generate skips the entry without touching beforeObject, so the next row stacks
        // under the last row placed.
        if(obj==null) continue;
        obj.name = "Show"+i;
      }else{
        obj.SetActive(true);
        obj.GetComponent<CoopButton1Action>().Setting(coopMasterEvents[i]);
        obj.GetComponent<CoopButton1Action>().UpdateUI();
      }
      
      // Each row sits below the previous one: its Y, minus half its height and its margin, minus
      // half this row's height. With a previous row at 278, height 100, margin 20, and this row
      // 100 high: 278 - 70 - 50 = 158.
      if (beforeObject != null) {
        CustomGameObject.SetPositionY(obj, CustomGameObject.LocalPosition(beforeObject).y - (beforeObject.GetComponent<CoopButton1Action>().height/2 + beforeObject.GetComponent<CoopButton1Action>().margin) - obj.GetComponent<CoopButton1Action>().height/2);
      }else{
        // With gameHeight 1136 and a row 100 high, the first row's Y is 568 - 130 - 100 - 50 - 10
        // = 278.
        CustomGameObject.SetPositionY(obj, GameValue.gameHeight/2 - 130 - 100 - obj.GetComponent<CoopButton1Action>().height/2 - 10);
      }
      beforeObject = obj;
    }
    
    UIGrid uIGrid = ScrollGrid;
    if (uIGrid != null) {
      // Event rows use the base height; the help and history builds use base + 40, so 150 becomes
      // 190.
      uIGrid.cellHeight = gridHeight;
      uIGrid.Reposition();
    }
    
    
    SettingScroll ();
  }


  void UpdateSelect2List(List<CoopGameHelpModel> list = null){
    // The parameter is always overwritten: fetched help when selectType is 4, otherwise all help
    // models.
    if (selectType == 4) {
      list = searchCoopGameHelpList;
    }
    else {
      list = coopGameHelp;
    }
    
    //オブジェクトの表示
    GameObject beforeObject = null;
    for (int i = 0; i < list.Count; i++) {
      GameObject obj = CustomGameObject.FindChild(Objects, "Show"+ i);
      if(obj == null){
        obj = CoopButton2Action.Generate(Objects, list[i]);
        if(obj==null) continue;
        obj.name = "Show"+i;
      }else{
        obj.SetActive(true);
        Debug.Log(list[i]);
        obj.GetComponent<CoopButton2Action>().Setting(list[i]);
        obj.GetComponent<CoopButton2Action>().UpdateUI();
      }
      
      if (beforeObject != null) {
        CustomGameObject.SetPositionY(obj, CustomGameObject.LocalPosition(beforeObject).y - (beforeObject.GetComponent<CoopButton2Action>().height/2 + beforeObject.GetComponent<CoopButton2Action>().margin) - obj.GetComponent<CoopButton2Action>().height/2);
      }else{
        CustomGameObject.SetPositionY(obj, GameValue.gameHeight/2 - 130 - 100 - obj.GetComponent<CoopButton2Action>().height/2 - 10);
      }
      beforeObject = obj;
    }
  
    UIGrid uIGrid = ScrollGrid;
    if (uIGrid != null) {
      uIGrid.cellHeight = gridHeight + 40;
      uIGrid.Reposition();
    }
    
    SettingScroll ();
  }


  void UpdateSelect3List(){
    //オブジェクトの表示
    GameObject beforeObject = null;
    for (int i = 0; i < coopGameHistory.Count; i++) {
      // Only entries with entryStatus 2 get a row, but names use the index in the full history, so
      // Show names can skip numbers while rows still stack without gaps.
      if(coopGameHistory[i].entryStatus == 2){
        GameObject obj = CustomGameObject.FindChild(Objects, "Show"+ i);
        if(obj == null){
          obj = CoopButton3Action.Generate(Objects, coopGameHistory[i]);
          if(obj==null) continue;
          obj.name = "Show"+i;
        }else{
          obj.SetActive(true);
          obj.GetComponent<CoopButton3Action>().Setting(coopGameHistory[i]);
          obj.GetComponent<CoopButton3Action>().UpdateUI();
        }
       
        if (beforeObject != null) {
          CustomGameObject.SetPositionY(obj, CustomGameObject.LocalPosition(beforeObject).y - (beforeObject.GetComponent<CoopButton3Action>().height/2 + beforeObject.GetComponent<CoopButton3Action>().margin) - obj.GetComponent<CoopButton3Action>().height/2);
        }else{
          CustomGameObject.SetPositionY(obj, GameValue.gameHeight/2 - 130 - 100 - obj.GetComponent<CoopButton3Action>().height/2 - 10);
        }
        beforeObject = obj;

      }
    }
    
    UIGrid uIGrid = ScrollGrid;
    if (uIGrid != null) {
      uIGrid.cellHeight = gridHeight + 40;
      uIGrid.Reposition();
    }
    
    SettingScroll ();
  }

  public void ActionTutorialButton(){
    GameCore.instance.StartCoroutine(GameCore.instance.LoadC<BattleUnionController>().TutorialFarst());
  }
  
  public override string GetTitleName(){
    return "レイドバトル";
  }
}

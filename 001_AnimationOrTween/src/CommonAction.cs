/*
 * Base behaviour for screens built around a scroll view with a header and a footer. Child objects
 * are found by path from MainPanel: TopAnchor holds Header and ScrollPanel, and BottomAnchor holds
 * Footer. Header and Footer are cached after their first successful lookup, while the other
 * lookups run again on every access. Subclasses override the virtual lookups and Update hooks.
 * UpdateHeader and UpdateFooter fill labels from UserModel.myUser and wire buttons through
 * GameView.UpdateButtonAction, either to controller methods by name or to local callbacks. Update
 * also runs callbacks registered with SetInterval at fixed periods.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.Xml.Serialization;
using Facebook.Unity;

/// <summary>
/// ScrollViewが存在するAction系のSuper
/// </summary>
public class CommonAction : MonoBehaviour {

    /// <summary>
    /// ヘッダーオブジェクト
    /// </summary>
    protected GameObject headerObject;

    /// <summary>
    /// フッターオブジェクト
    /// </summary>
    protected GameObject footerObject;

    // インターバルで指定した間隔で指定したコールバックを呼び出すメソッドを行う為のリストクラス
    private List<float> intervalTimeList = new List<float>();
    /// <summary>
    /// Parallel to intervalTimeList and intervalCallbackList, with one shared index per
    /// registration. Holds the Time.time at which each callback is next due. It starts at 0, so a
    /// new callback first runs on the next Update.
    /// </summary>
    private List<float> tmpIntervalTimeList = new List<float>();
    private List<GameCore.Callback> intervalCallbackList = new List<GameCore.Callback>();

    #region get
    /// <summary>
    /// メインパネル
    /// </summary>
    public virtual GameObject MainPanel{ get { return CustomGameObject.FindChild(this.gameObject, "MainPanel"); } }

    /// <summary>
    /// タイトルパネル
    /// </summary>
    public virtual GameObject TitlePanel{ get { return CustomGameObject.FindChild(this.gameObject, "TitlePanel"); } }

    /// <summary>
    /// スクロールパネル
    /// </summary>
    public virtual GameObject ScrollPanel {get {return CustomGameObject.FindChild (this.TopAnchor, "ScrollPanel");}}

    /// <summary>
    /// ヘッダー
    /// </summary>
    protected virtual GameObject Header {
        get
        {
            // Found under TopAnchor. A lookup that returns null isn't cached, so it is retried on
            // the next access.
            return this.headerObject ?? ( this.headerObject = CustomGameObject.FindChild(this.TopAnchor, "Header") );
        }
    }

    /// <summary>
    /// フッター
    /// </summary>
    protected virtual GameObject Footer
    {
        get
        {
            // Found under BottomAnchor and cached in the same way as Header.
            return this.footerObject ?? ( this.footerObject = CustomGameObject.FindChild(this.BottomAnchor, "Footer") );
        }
    }

    /// <summary>
    /// 戻るボタン
    /// </summary>
    protected virtual GameObject BackButton { get { return CustomGameObject.FindChild (this.Header, "Back"); } }

    /// <summary>
    /// 実際のScrollView
    /// </summary>
    protected virtual UIScrollView scrollView { get { return this.ScrollPanel.GetComponent<UIScrollView> (); } }

    /// <summary>
    /// scrollViewの中身
    /// </summary>
    protected virtual GameObject Objects {get {return CustomGameObject.FindChild (this.ScrollPanel, "Objects");}}

    /// <summary>
    /// 固定するアンカー
    /// </summary>
    protected virtual GameObject TopAnchor {get {return CustomGameObject.FindChild (this.MainPanel, "TopAnchor");}}

    /// <summary>
    /// 固定するアンカー
    /// </summary>
    protected virtual GameObject BottomAnchor {get {return CustomGameObject.FindChild (this.MainPanel, "BottomAnchor");}}
    #endregion

    // CustomGameObject を修飾なしで呼ぶ派生クラス用
    protected static GameObject FindChild(GameObject obj, string path) { return CustomGameObject.FindChild(obj, path); }
    protected static void SetPositionX(GameObject obj, float x) { CustomGameObject.SetPositionX(obj, x); }
    protected static void SetPositionY(GameObject obj, float y) { CustomGameObject.SetPositionY(obj, y); }
    protected static void SetScale(GameObject obj, float scale) { CustomGameObject.SetScale(obj, scale); }
    protected static void AllClearChild(GameObject obj) { CustomGameObject.AllClearChild(obj); }

    /// <summary>
    /// ScrollPanelのセッティング
    /// </summary>
    public virtual void InitScrollPanel() {

    }

    public virtual int tutorialPoint{ get { return UserModel.myUser.tutorialPoint; } }

    /// <summary>
    /// ヘッダーの更新
    /// </summary>
    public virtual void UpdateHeader() {
        // プレイヤー名
        CustomGameObject.FindChild (this.Header, "PlayerName").GetComponent<UILabel> ().text = UserModel.myUser.displayName;
        // Tapping the player name runs ActionUserInfo.
        GameView.UpdateButtonAction (CustomGameObject.FindChild (this.Header, "PlayerName"), new GameCore.Callback(ActionUserInfo), 1);

        // ストーン
        CustomGameObject.FindChild (this.Header, "Stone/Num").GetComponent<UILabel> ().text = UserModel.myUser.gameCoin + "";

        // ゴールド
        CustomGameObject.FindChild (this.Header, "Gold/Num").GetComponent<UILabel> ().text = UserModel.myUser.gameMoney + "";
    }

    /// <summary>
    /// ユーザー情報詳細
    /// </summary>
    public void ActionUserInfo() {
        // The Info coroutine runs on GameCore rather than on this object, so deactivating this
        // object doesn't stop it.
        GameCore.instance.StartCoroutine (GameCore.instance.LoadC<UserController> ().Info ());
    }

    /// <summary>
    /// 戻るボタンの更新
    /// </summary>
    public void UpdateBackButton() {
        // The default back target is the MainFromNonTitle method of the Home controller.
        this.UpdateBackButton ("Home", "MainFromNonTitle");
    }

    /// <summary>
    /// 戻るボタンの更新
    /// </summary>
    public void UpdateBackButton(string controller, string method) {
        // An empty controller or method name hides the back button instead of wiring it.
        if(controller == string.Empty || method == string.Empty){
            // 不正、非表示にする
            this.BackButton.SetActive(false);
            return;
        }
        this.BackButton.SetActive (true);
        GameView.UpdateButtonAction (this.BackButton, controller, method, 1);
    }

    /// <summary>
    /// メインの背景の更新
    /// </summary>
    public virtual void UpdateMainBg() {

    }

    /// <summary>
    /// フッターの更新
    /// </summary>
    public virtual void UpdateFooter(){
        // Adds a collider if none exists, then fits it to the footer sprite.
        if (Footer.GetComponent<BoxCollider> () == null) {
            Footer.AddComponent<BoxCollider> ();
        }
        Footer.GetComponent<UISprite> ().ResizeCollider ();
        // Free makes any later ButtonAction.Init leave these colliders alone, so the centres and
        // sizes set by hand below are kept.
        CustomGameObject.FindChild (Footer, "Block1").GetComponent<ButtonAction> ().Setting = ButtonAction.ButtonSetting.Free;
        CustomGameObject.FindChild (Footer, "Block2").GetComponent<ButtonAction> ().Setting = ButtonAction.ButtonSetting.Free;
        CustomGameObject.FindChild (Footer, "Block3").GetComponent<ButtonAction> ().Setting = ButtonAction.ButtonSetting.Free;
        CustomGameObject.FindChild (Footer, "Block4").GetComponent<ButtonAction> ().Setting = ButtonAction.ButtonSetting.Free;
        CustomGameObject.FindChild (Footer, "Block5").GetComponent<ButtonAction> ().Setting = ButtonAction.ButtonSetting.Free;
        CustomGameObject.FindChild (Footer, "Block6").GetComponent<ButtonAction> ().Setting = ButtonAction.ButtonSetting.Free;
        // Block1 goes to Home, Block2 to Unit, Block3 to Town, Block4 to Point and Block6 to Menu
        // by controller and method name. Block5 calls ActionGacha directly.
        GameView.UpdateButtonAction (CustomGameObject.FindChild (Footer, "Block1"), "Home", "MainFromNonTitle", 1);
        GameView.UpdateButtonAction (CustomGameObject.FindChild (Footer, "Block3"), "Town", "Top", 1);
        GameView.UpdateButtonAction (CustomGameObject.FindChild (Footer, "Block2"), "Unit", "Top", 1);
        GameView.UpdateButtonAction (CustomGameObject.FindChild (Footer, "Block4"), "Point", "List", 1);
        GameView.UpdateButtonAction (CustomGameObject.FindChild (Footer, "Block5"), new GameCore.Callback(ActionGacha), 1);
        GameView.UpdateButtonAction (CustomGameObject.FindChild (Footer, "Block6"), "Menu", "List", 1);

        // Block1's collider is shifted 8 units left and enlarged to 120 by 150. The other five
        // blocks are shifted 20 units down and sized 96 by 100.
        CustomGameObject.FindChild (Footer, "Block1").GetComponent<BoxCollider>().center = new Vector3(-8.0f, 0.0f, 0.0f);
        CustomGameObject.FindChild (Footer, "Block2").GetComponent<BoxCollider>().center = new Vector3(0.0f, -20.0f, 0.0f);
        CustomGameObject.FindChild (Footer, "Block3").GetComponent<BoxCollider>().center = new Vector3(0.0f, -20.0f, 0.0f);
        CustomGameObject.FindChild (Footer, "Block4").GetComponent<BoxCollider>().center = new Vector3(0.0f, -20.0f, 0.0f);
        CustomGameObject.FindChild (Footer, "Block5").GetComponent<BoxCollider>().center = new Vector3(0.0f, -20.0f, 0.0f);
        CustomGameObject.FindChild (Footer, "Block6").GetComponent<BoxCollider>().center = new Vector3(0.0f, -20.0f, 0.0f);

        CustomGameObject.FindChild (Footer, "Block1").GetComponent<BoxCollider>().size = new Vector3(120.0f, 150.0f, 0.0f);
        CustomGameObject.FindChild (Footer, "Block2").GetComponent<BoxCollider>().size = new Vector3(96.0f, 100.0f, 0.0f);
        CustomGameObject.FindChild (Footer, "Block3").GetComponent<BoxCollider>().size = new Vector3(96.0f, 100.0f, 0.0f);
        CustomGameObject.FindChild (Footer, "Block4").GetComponent<BoxCollider>().size = new Vector3(96.0f, 100.0f, 0.0f);
        CustomGameObject.FindChild (Footer, "Block5").GetComponent<BoxCollider>().size = new Vector3(96.0f, 100.0f, 0.0f);
        CustomGameObject.FindChild (Footer, "Block6").GetComponent<BoxCollider>().size = new Vector3(96.0f, 100.0f, 0.0f);

    }

    /// <summary>
    /// ガチャ
    /// </summary>
    public void ActionGacha() {
        // A unit overflow takes priority and shows the warning instead of the gacha. Otherwise the
        // gacha data loads with 4 during the tutorial and 2 after it.
        if (UserModel.myUser.isOverUnit) {
            GameCore.instance.StartCoroutine (GameCore.instance.LoadC<UnitController> ().WarningCount ());
        } else if (UserModel.myUser.isTutorial) {
            GameCore.instance.StartCoroutine (GameCore.instance.LoadC<GachaController> ().DataLoad (4, false));
        } else {
            GameCore.instance.StartCoroutine (GameCore.instance.LoadC<GachaController> ().DataLoad (2, false));
        }
    }


    /// <summary>
    /// スクロールヘッダーとフッターがかぶっていないかどうか（かぶったらスクロールさせる。そうじゃなかったら固定）
    /// </summary>
    /// <returns>かぶったらプラスの値、そうじゃなかっらマイナス</returns>
    public int GetCastScrollHeight() {
        // Returns the game height minus the scroll panel's visible height, truncated to an int.
        // Example: 1136 - 900.5 = 235.5, which becomes 235.
        float viewHeight = this.scrollView.GetComponent<UIPanel>().GetViewSize().y;
        float gameHeight = GameValue.gameHeight;
        return (int)(gameHeight - viewHeight);
    }

    /// <summary>
    /// スクロールポジションのセッティング
    /// （明示的にスクロールの位置をリセットする。）
    /// </summary>
    public void SettingScroll() {
        // The coroutine runs on this object, so deactivating the object before the next frame
        // cancels the reset.
        StartCoroutine (this._SettingScroll ());
    }

    protected virtual IEnumerator _SettingScroll() {
        // Waits one frame so the reset happens after this frame's changes to the scroll content.
        yield return null;
        this.scrollView.ResetPosition ();
    }


    /// <summary>
    /// Depthの初期化
    /// </summary>
    public void InitDepth() {

    }

    /// <summary>
    /// テキストのセッティング
    /// </summary>
    /// <param name="name">Name.</param>
    public void SettingTitle(string name) {
		// Does nothing when the header has no Title child.
		GameObject title = CustomGameObject.FindChild (this.Header, "Title");
		if (title != null) {
			title.GetComponent<UILabel> ().text = name;
		}
    }

    public void SettingText(string name) {
        // Writes to TitlePanel/Center/Text, so that child must exist.
        CustomGameObject.FindChild (this.TitlePanel, "Center/Text").GetComponent<UILabel> ().text = name;
    }

    public virtual void SettingDepth() {

    }

    public void UpdateBack(string targetName, string targetMethod) {
        // Wires the Back object under TitlePanel, not the header's back button that
        // UpdateBackButton handles.
        GameView.UpdateButtonAction (CustomGameObject.FindChild (this.TitlePanel, "Back"), targetName, targetMethod, 1);
    }

    public virtual void Update() {

        // 指定の秒数おきにコールバックを呼び出す
        for (int i = 0; i < intervalTimeList.Count; ++i) {
            // A callback runs when its period is positive, the callback isn't null and Time.time
            // has passed its due time. Its due time then moves to now plus the period. Example:
            // SetInterval(2, f) called at Time.time 5 runs f on the next frame and then roughly
            // every 2 s. Each callback fires at most once per frame, and missed periods are not
            // made up.
            if (intervalTimeList[i] > 0 && intervalCallbackList[i] != null && Time.time > tmpIntervalTimeList[i]) {
                intervalCallbackList[i]();
                tmpIntervalTimeList[i] = Time.time + intervalTimeList[i];
            }
        }
    }

    /// <summary>
    /// 指定の秒数おきにコールバックを呼び出す
    /// </summary>
    /// <param name="time">呼び出す間隔の秒数</param>
    /// <param name="callback"></param>
    /// <returns>リストに格納されたリストIndex</returns>
    public int SetInterval(float time, GameCore.Callback callback) {
        // Returns the index of the new entry. This class only ever adds entries, so indexes stay
        // stable. A period of 0 or less registers an entry that never fires.
        intervalTimeList.Add(time);
        tmpIntervalTimeList.Add(0);
        intervalCallbackList.Add(callback);

        return intervalTimeList.Count - 1;
    }
}

/*
 * Shows the mission list screen, made of four category tabs, a scrolling list of mission buttons
 * and a cleared-count label. Create builds the panel, takes the starting category from
 * MasterMissionModel and draws everything. It then subscribes UpdateListUI and UpdateButtonUI to
 * MasterMissionModel.callbackMissionRecieve so that receiving a mission redraws the list and the
 * tab badges, and OnDestroy unsubscribes both. A tab press changes category, which drives the tab
 * sprites and the missionCategoryList query. Buttons are pooled in buttonList under keys List0,
 * List1 and so on, and are reused across redraws.
 */
using UnityEngine;
using System;
using System.Collections.Generic;


/// <summary>
/// ミッション一覧管理クラス
/// </summary>
public class OrderListAction : CommonUIAction {
	///-----------------------------------------------------------------------
	/// <summary>
	/// typeUIは0で 
	/// Create() 一旦作る排除や
	/// 1でワールド関連でいい？
	/// </summary>
	///-----------------------------------------------------------------------
	public int typeUI;
	///-----------------------------------------------------------------------
	/// <summary>
	/// 0:ミッション　
	/// 1:イベント　
	/// 2:スタンダード
	/// 3:チュートリアル
	/// 4:デイリー
	/// </summary>
	///-----------------------------------------------------------------------
	private int category = 1;
	///-----------------------------------------------------------------------
	/// <summary>
	/// ボタンリスト
	/// </summary>
	///-----------------------------------------------------------------------
	private Dictionary<string, OrderButtonAction> buttonList = new Dictionary<string, OrderButtonAction>();
    public OrderListAction()
    {
    }

    /// <summary>
    /// miss削除用
    /// </summary>
    ~OrderListAction() {
		//miss登録解除
		MasterMissionModel.callbackMissionRecieve.RemoveListener(UpdateListUI);
		MasterMissionModel.callbackMissionRecieve.RemoveListener(UpdateButtonUI);
	}
	
	///-----------------------------------------------------------------------
	/// <summary>
	/// Create() 一旦作る排除や
	/// </summary>
	///-----------------------------------------------------------------------
	public static new GameObject Create(GameObject parent, int depth, int type=0){
		GameObject obj = GameView.CreateUIPanel<OrderListAction>("Order/OrderList_New",parent,-1);
		
		OrderListAction  action = obj.GetComponent<OrderListAction>();
		action.InitDepth();
		// The category must be set before UpdateUI, since UpdateListUI and UpdateButton both read
		// it.
		action.category = MasterMissionModel.GetShowMissionCategoryRecieve();
		action.UpdateUI();
		// typeUI is read only by the back-navigation overrides, so setting it after the first draw
		// does not change what is drawn.
		action.typeUI = type;

		//miss登録
		MasterMissionModel.callbackMissionRecieve.AddListener(action.UpdateListUI);
		MasterMissionModel.callbackMissionRecieve.AddListener(action.UpdateButtonUI);
		
		return obj;
	}

	/// <summary>
	/// miss削除用
	/// </summary>
	private void OnDestroy() {
		//miss登録解除
		MasterMissionModel.callbackMissionRecieve.RemoveListener(UpdateListUI);
		MasterMissionModel.callbackMissionRecieve.RemoveListener(UpdateButtonUI);
	}

	///-----------------------------------------------------------------------
	///-----------------------------------------------------------------------
	///-----------------------------------------------------------------------
	/// <summary>
	/// カテゴリ:ミッション
	/// </summary>
	///-----------------------------------------------------------------------
	private GameObject Button1 {
		get {
			// Each tab is looked up by path on every access rather than cached. Button1 to Button4
			// stand for categories 3, 1, 2 and 4 in UpdateButtonUI and UpdateButton.
			return CustomGameObject.FindChild(TopAnchor, "TopPanel/Window/Button1");
		}
	}
	///-----------------------------------------------------------------------
	/// <summary>
	/// カテゴリ:イベント
	/// </summary>
	///-----------------------------------------------------------------------
	private GameObject Button2 {
		get {
			return CustomGameObject.FindChild(TopAnchor, "TopPanel/Window/Button2");
		}
	}
	///-----------------------------------------------------------------------
	/// <summary>
	/// カテゴリ:スタンダード
	/// </summary>
	///-----------------------------------------------------------------------
	private GameObject Button3 {
		get {
			return CustomGameObject.FindChild(TopAnchor, "TopPanel/Window/Button3");
		}
	}
	///-----------------------------------------------------------------------
	/// <summary>
	/// カテゴリ:チュートリアル
	/// </summary>
	///-----------------------------------------------------------------------
	private GameObject Button4 {
		get {
			return CustomGameObject.FindChild(TopAnchor, "TopPanel/Window/Button4");
		}
	}
	///-----------------------------------------------------------------------
	/// <summary>
	/// 右側------ミッション達成数の書類
	/// </summary>
	///-----------------------------------------------------------------------
	private UILabel MissionNumLabel{
		get{
			return CustomGameObject.FindComponent<UILabel> (BottomAnchor, "Label");
		}
	}
	///-----------------------------------------------------------------------
	///-----------------------------------------------------------------------
	///-----------------------------------------------------------------------
	/// <summary>
	/// ワールド情報マスターモデル
	/// </summary>
	///-----------------------------------------------------------------------
	private MasterWorldModel masterWorld {
		get {
			return MasterWorldModel.Find (x => x.id == GameValue.selectWorld);
		}
	}
	/// <summary>
	/// カテゴリーの切り替え確認
	/// </summary>
	private List<MasterMissionModel> missionCategoryList {
		// Builds a fresh sorted list from the current category on each read. Unreceived missions
		// come before received ones, cleared before uncleared within each group, then lower
		// priority value first, then lower id. For example, two unreceived cleared missions with
		// priorities 5 and 2 order as 2, 5, and both come before any received mission.
		get{
			//小カテゴリーの抽出
			List<MasterMissionModel> list = MasterMissionModel.FindCategoryList(category);
			//ソート
			list.Sort ((x, y) => {
				//受け取り済みは後ろへ
				if (x.isRecieve != y.isRecieve) {
					return x.isRecieve ? 1 : -1;
				}
				//クリア済み優先
				if (x.isClear != y.isClear) {
					return x.isClear ? -1 : 1;
				}
				//優先順位昇順
				int stat = x.priority - y.priority;
				//同じならID昇順
				return stat == 0 ? x.id - y.id : stat;
			});
			return list;
		}
	}

	///-----------------------------------------------------------------------
	/// <summary>
	/// カテゴリボタン2つの状態飲み
	/// 
	/// UpdateUI(?) => OnCategoryButton() 
	/// </summary>
	///-----------------------------------------------------------------------
	public void UpdateUI(){
		//リストの更新
		UpdateListUI ();
		CustomGameObject.FindChild (BottomAnchor, "DetailWindow").SetActive(true);
		CustomGameObject.FindChild (BottomAnchor, "DetailWindow/Label").GetComponent<UILabel>().text = "ミッションの確認や達成した報酬を受け取ることが出来ます。";
		// UpdateButtonUI rebinds the tab click actions and badges and, through UpdateButton,
		// highlights the tab for the current category.
		UpdateButtonUI ();
		UpdateBg ();
	}
	///-----------------------------------------------------------------------
	/// <summary>
	/// UpdateUI(?) => OnCategoryButton() 
	/// </summary>
	///-----------------------------------------------------------------------
	public void UpdateButtonUI(){
		//miss達成カテゴリーボタン表示処理
		//カテゴリボタンが押されたら
		GameView.UpdateButtonAction (Button1, () => OnCategoryButton(3));
		CustomGameObject.FindChild (Button1, "Count").SetActive (MasterMissionModel.isMissionCategoryNotRecieve(3));
		GameView.UpdateButtonAction (Button2, () => OnCategoryButton(1));
		CustomGameObject.FindChild (Button2, "Count").SetActive (MasterMissionModel.isMissionCategoryNotRecieve(1));
		GameView.UpdateButtonAction (Button3, () => OnCategoryButton(2));
		CustomGameObject.FindChild (Button3, "Count").SetActive (MasterMissionModel.isMissionCategoryNotRecieve(2));
		GameView.UpdateButtonAction (Button4, () => OnCategoryButton(4));
		CustomGameObject.FindChild (Button4, "Count").SetActive (MasterMissionModel.isMissionCategoryNotRecieve(4));
		
		UpdateButton ();
	}
	///-----------------------------------------------------------------------
	/// <summary>
	/// カテゴリボタンが押されたら
	/// </summary>
	///-----------------------------------------------------------------------
	public void OnCategoryButton(int cate){
		//現在選択中のカテゴリとは違うボタンが押されたら
		if (category != cate) {
			category = cate;
			//カテゴリボタン更新処理
			UpdateButton();
			//リスト情報更新処理
			UpdateListUI();
		}
	}
	///-----------------------------------------------------------------------
	/// <summary>
	/// UpdateUI(?) => OnCategoryButton() 
	/// </summary>
	///-----------------------------------------------------------------------
	public void UpdateButton(){
		// Exactly one tab gets btn_01_on when category is 1 to 4, and any other category leaves
		// all four off.
		GameView.UpdateAllSprite (Button1, category != 3 ? "btn_01_off" : "btn_01_on");
		GameView.UpdateAllSprite (Button2, category != 1 ? "btn_01_off" : "btn_01_on");
		GameView.UpdateAllSprite (Button3, category != 2 ? "btn_01_off" : "btn_01_on");
		GameView.UpdateAllSprite (Button4, category != 4 ? "btn_01_off" : "btn_01_on");
	}

	///-----------------------------------------------------------------------
	///-----------------------------------------------------------------------
	///-----------------------------------------------------------------------
	///-----------------------------------------------------------------------
	///-----------------------------------------------------------------------
	/// <summary>
	/// カテゴリーの切り替え確認
	///
	/// UpdateUI(?) => OnCategoryButton()
	/// </summary>
	///-----------------------------------------------------------------------
	private void UpdateListUI(){
		//表示数
		int num = 0;
		//達成数
		int conceptNum = 0;
		//Button非表示
		foreach (OrderButtonAction button in  buttonList.Values) {
			button.gameObject.SetActive (false);
		}
		
		//AddButton
		OrderButtonAction unitButton = null;
		foreach (MasterMissionModel model in missionCategoryList) {
			string name = "List" + num;
			// Buttons are keyed by position, not by mission, so List0 always holds the first
			// mission in the sorted order. An existing button is reactivated and reloaded with the
			// new model.
			if (buttonList.TryGetValue (name, out unitButton)) {
				unitButton.gameObject.SetActive (true);
				unitButton.Load (model);
			} else {
				// A new button is created under Objects only when the pool has no entry at this
				// index, and the model goes to Generate instead of Load.
				OrderButtonAction btn = OrderButtonAction.Generate (Objects, model, num);

				CustomDictionary.AddOrReplase<string, OrderButtonAction> (buttonList, name, btn);
			}
			// Cleared missions count toward the achieved number whether or not they have been
			// received.
			if (model.isClear) {
				conceptNum ++;
			}
			num++;
		}
		
		UIGrid grid = ScrollGrid;
		if (grid != null) {
			// Layout runs again after all the show and hide steps above, and is skipped when
			// ScrollGrid returns null.
			grid.Reposition();
		}

		//右下表示処理
		MissionNumLabel.text = "ミッション達成数  " + conceptNum + "/" + num;
		
		SettingScroll ();
	}
	
	private void UpdateBg(){
	}
	///-----------------------------------------------------------------------
	///-----------------------------------------------------------------------
	///-----------------------------------------------------------------------
	///-----------------------------------------------------------------------
	///-----------------------------------------------------------------------
	///-----------------------------------------------------------------------
	///-----------------------------------------------------------------------
	/// <summary>
	/// CommonUIのデリケート関数
	/// </summary>
	/// <returns>The title name.</returns>
	public override string GetTitleName() {
		return "ミッション一覧";
	}
	
	public override string GetBackContollerName(){
		//戻る移動先の設定０＝＝world
		if (typeUI == 0) {
			return "World";
		} else {
			return "Home";
		}
	}
	
	public override string GetBackMethodName(){
		//上に同じく
		if (typeUI == 0) {
			return "Dungeon";
		} else {
			return "MainFromNonTitle";
		}
	}
}

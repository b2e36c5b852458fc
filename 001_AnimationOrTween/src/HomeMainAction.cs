/*
 * Builds and runs the home screen panel. Create replaces any earlier panel, keeps the new one in
 * the static instance and calls Init. Init makes one banner and one pointer per open banner, then
 * lays out and centers the banner grid over two frames. Update moves the centered banner every
 * three seconds, and the centering callback relights the pointer of the centered banner. UpdateUI
 * attaches the unit, unit-info and menu button components. A unit change refreshes the info view
 * after a short delay while clicks are blocked.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class HomeMainAction : CommonUIAction {

	public static HomeMainAction instance;

	// オブジェクトキャッシュ :: 前線
	[HeaderAttribute ("Home")]
	[SerializeField]
	private GameObject frontObject;
	private GameObject Front {
		get {
			// Serialized references are used when assigned in the inspector; otherwise the child
			// is found once by name and cached in that field. Info, Buttons and the anchors are
			// looked up again on each access.
			if (frontObject == null) {
				frontObject = CustomGameObject.FindChild (gameObject, "Main");
			}
			return frontObject;
		}
	}

	[SerializeField]
	private GameObject mailObject;
	private GameObject Mail {
		get {
			if (mailObject == null) {
				mailObject = CustomGameObject.FindChild (TopAnchor, "Mail");
			}
			return mailObject;
		}
	}


	private GameObject Info {
		get {
			return CustomGameObject.FindChild (TopAnchor, "Info");
		}
	}


	private GameObject Buttons {
		get {
			return CustomGameObject.FindChild (BottomAnchor, "ButtonsNew");
		}
	}
	private void ButtonsSetting(){
		// normalMode is fixed to true, so the ButtonsNew group is always shown.
		bool normalMode = true;

		Buttons.SetActive (normalMode);
	}



	// オブジェクトキャッシュ :: ラスト
	[SerializeField]
	private GameObject unitsObject;
	private GameObject Units {
		get {
			if (unitsObject == null) {
				unitsObject = CustomGameObject.FindChild (Front, "Units");
			}
			return unitsObject;
		}
	}

	// オブジェクトキャッシュ :: ラスト
	[SerializeField]
	private GameObject bannersObject;
	private GameObject Banners {
		get {
			if (bannersObject == null) {
				bannersObject = CustomGameObject.FindChild (TopAnchor, "Banners");
			}
			return bannersObject;
		}
	}
	// オブジェクトキャッシュ :: ラスト
	[SerializeField]
	private GameObject gridObject;
	private GameObject Grid {
		get {
			if (gridObject == null) {
				gridObject = CustomGameObject.FindChild (Banners, "Grid");
			}
			return gridObject;
		}
	}
	// オブジェクトキャッシュ :: ラスト
	[SerializeField]
	private GameObject bannarsPointsObject;
	private GameObject Pointers {
		get {
			if (bannarsPointsObject == null) {
				bannarsPointsObject = CustomGameObject.FindChild (TopAnchor, "BannerPointers");
			}
			return bannarsPointsObject;
		}
	}
	[SerializeField]
	private GameObject gridPointObject;
	private GameObject GridP {
		get {
			if (gridPointObject == null) {
				gridPointObject = CustomGameObject.FindChild (Pointers, "Grid");
			}
			return gridPointObject;
		}
	}

	protected override GameObject TopAnchor {
		get {
			return CustomGameObject.FindChild (Front, "TopAnchor");
		}
	}
	protected override GameObject BottomAnchor {
		get {
			return CustomGameObject.FindChild (Front, "BottomAnchor");
		}
	}

	public static GameObject Create(GameObject parent, int depth, float time = 0.3f)
	{
		// Destroys the previous instance's panel before building a new one, so instance
		// always refers to the latest home screen.
		if (instance != null) DestroyImmediate (instance.gameObject);
		var obj = GameView.CreateUIPanel<HomeMainAction>("Home/Main_New", parent,-1);
		instance = obj.GetComponent<HomeMainAction>();
		obj.GetComponent<HomeMainAction>().Init ();

		return obj;
	}

	private float time;


	// 常時動かす
	public override void Update () {
		UpdateHomeBanner ();
	}

	private List<InfoHomeBannerModel> banners_;
	private List<InfoHomeBannerModel> banners {
		get {
			// The list is loaded once but re-sorted by ascending priority on every access,
			// including the per-frame count check in UpdateHomeBanner.
			if (banners_ == null) {
				banners_ = InfoHomeBannerModel.Opens ((int)HOME_MODE.NORMAL);
			}
			banners_.Sort((x, y) => x.priority - y.priority);
			return banners_;
		}
	}

	public void Init() {
		GameValue.selectHelper = -1;

		// ボタン類の設定
		ButtonsSetting ();

		// バナーの設定
		int i = 0;
		foreach (InfoHomeBannerModel banner in banners) {
			// Nullなら、スルー
			if (banner == null) {
				continue;
			}
			GameObject bannerObj = HomeBannerAction.Generate (Grid, banner, i);
			// Each banner keeps its own pointer object, so highlighting follows the banner rather
			// than the child order of GridP.
			bannerObj.GetComponent<HomeBannerAction> ().Pointer = HomeBannerAction.GenerateForPointer (GridP);
			i++;
		}

		// 設定後のスクロールさせる処置
		StartCoroutine(SettingScrollForBanners());
	}
	// おまじない
	private IEnumerator SettingScrollForBanners() {
		// The centering handler is hooked before the Recenter below.
		Grid.GetComponent<UICenterOnChildCustom> ().onStart = FinishedForBanner;

		// Layout runs one frame after Init created the children, and the scroll view is reset one
		// frame after the recenter.
		yield return null;

		GridP.GetComponent<UIGrid>().Reposition();

		Grid.GetComponent<UIGrid>().Reposition();
		Grid.GetComponent<UICenterOnChildCustom> ().Recenter ();

		yield return null;

		Banners.GetComponent<UIScrollView> ().ResetPosition ();
	}
	private void FinishedForBanner() {
		// Restarting the timer gives each newly centered banner a full three seconds.
		time = 0;

		for (int i = 0; i < Grid.transform.childCount; i++) {
			var t = Grid.transform.GetChild (i);
			// The centered banner's pointer turns red and every other one goes off. Each Grid
			// child must carry HomeBannerAction, and centeredObject must be set.
			t.gameObject.GetComponent<HomeBannerAction> ().ActivePointer (t == Grid.GetComponent<UICenterOnChildCustom> ().centeredObject.transform);
		}
	}

	// バナーのUpdate処理
	private void UpdateHomeBanner() {
		// 並んでいない場合はスルーする
		if (banners.Count < 2) {
			// Rotation is skipped with fewer than two banners; this count includes null models
			// that got no button.
			return;
		}

		if (Grid == null) {
			return;
		}

		time += RealTime.deltaTime;
		if (time >= 3f) {
			time = 0;

			//ScrollViewに含まれている子オブジェクトを列挙する

			int beforeIndex = 0;

			// Finds the centered child's index; if none matches, beforeIndex stays 0 and the move
			// goes to child 1.
			for (int i=0;i<Grid.transform.childCount;i++) {
				Transform t = Grid.transform.GetChild (i);
				if (t == Grid.GetComponent<UICenterOnChildCustom>().centeredObject.transform) {
					beforeIndex = i;
					break;
				}
			}

			// Advances by one and wraps: with four banners and index 3 centered, the next target
			// is index 0.
			beforeIndex = beforeIndex + 1 < Grid.transform.childCount ? beforeIndex + 1 : 0; 

			Grid.GetComponent<UICenterOnChildCustom> ().CenterOn(Grid.transform.GetChild(beforeIndex));
		}
	}



	// UIの更新
	public void UpdateUI(bool init=true) {
		// The units component is refreshed before unitInfoAction reads prevSelectMember, because
		// UpdateUnits with init true sets it to the first filled party slot.
		mainUnitsAction = CustomGameObject.AddComponentSafe<HomeMainUnitsAction> (Units);
		mainUnitsAction.UpdateUI (init);
		mainUnitsAction.callbackUnitChange = UnitChange;
		UpdateMenuButton ();

		unitInfoAction = CustomGameObject.AddComponentSafe<HomeUnitInfo> (UnitInfoObj);
		unitInfoAction.UpdateUnitInfo (mainUnitsAction.prevSelectMember);
	}

	public override void UpdateHeader() {
		var h = CommonHeaderAction;
		if (h != null) {
			h.UpdateHeader ();
		}
	}



	/// <summary>
	/// Shifts GameValue.selectParty by one on a right or left flick and rebuilds the UI. Nothing
	/// happens during the tutorial, while the finger is still pressed, or when the ClickManager
	/// height checks below fail.
	/// </summary>
	private void FlickAction() {
		// チュートリアル中の場合は、フリックさせない
		if (UserModel.myUser.isTutorial) {
			return;
		}

		if (!SingletonMonoBehaviour<ClickManager>.Instance.isHeightArea (0.4f, false)) {
			return;
		}

		if (SingletonMonoBehaviour<ClickManager>.Instance.isHeightArea (0.3f, true)) {
			// 指を動かしていた場合は、フリックを許可する（１回のドラッグはフリックしない、離したときも一スワイプ限定）
			if (SingletonMonoBehaviour<ClickManager>.Instance.isPress) {
				//指を離して終了したフリックだった場合は、スルー
			} else if (SingletonMonoBehaviour<ClickManager>.Instance.isFlickForRight) {
				GameValue.selectParty--;
				UpdateUI ();
			} else if (SingletonMonoBehaviour<ClickManager>.Instance.isFlickForLeft) {
				GameValue.selectParty++;
				UpdateUI ();
			} else if(SingletonMonoBehaviour<ClickManager>.Instance.isRelease){
			}
		}
	}

	public void UpdateMenuButton() {
		// メニュー

		if (Mail != null) {
			CustomGameObject.AddComponentSafe<ButtonMailAction> (Mail);
		}
		// Info and Button1 are wired directly and must exist. The special quest, arena and coop
		// buttons get their components only when their child is found.
		GameView.UpdateButtonAction (Info, ActionInfo,COMMON_BUTTON.HOME);

		GameView.UpdateButtonAction (CustomGameObject.FindChild (Buttons, "Button1"), ActionQuest,COMMON_BUTTON.HOME);
		var specialQuestButton = CustomGameObject.FindChild (Buttons, "Button2");
		if (specialQuestButton != null) {
			CustomGameObject.AddComponentSafe<ButtonSpecialQuestAction> (specialQuestButton);
		}
		var areanButton = CustomGameObject.FindChild (Buttons, "Button3");
		if (areanButton != null) {
			CustomGameObject.AddComponentSafe<ButtonArenaAction> (areanButton);
		}

		var coopButton = CustomGameObject.FindChild (Buttons, "ButtonCoop");
		if (coopButton != null) {
			CustomGameObject.AddComponentSafe<ButtonCoopAction> (coopButton);
		}
	}


	private HomeMainUnitsAction mainUnitsAction;

	private GameObject UnitInfoObj{
		get{ return CustomGameObject.FindChild (BottomAnchor, "UnitInfo"); }
	}
	private HomeUnitInfo unitInfoAction;




	private IEnumerator UnitChangeAnimWait(int id, float time = 0.1f) {
		// Clicks stay blocked for the whole wait: 0.1 s by default before the info update and 0.2
		// s after.
		GameCore.instance.ActiveClick(false);
		yield return new WaitForSeconds (time);
		// 情報更新
		unitInfoAction.UpdateUnitInfo (id);
		yield return new WaitForSeconds (0.2f);
		GameCore.instance.ActiveClick(true);
	}
	private void UnitChange(int id){
		// The coroutine runs on GameCore.instance, so it is tied to that object rather than to
		// this panel.
		GameCore.instance.StartCoroutine (UnitChangeAnimWait (id));
	}

	public void ActionInfo() {
		WebViewWindowAction.Create (GameCore.instance.Main, "インフォメーション", string.Empty, MasterDefineModel.GetValueToString ("INFO_NEWS_URL"));
	}
	/// <summary>
	/// Same overflow checks as the banners, item first. Unlike the World banner, selectWorld is not
	/// set before NormalWorld.
	/// </summary>
	public void ActionQuest() {
		// アイテムが過負荷な場合
		if (UserModel.myUser.isOverItem ) {
			GameCore.instance.StartCoroutine (GameCore.instance.LoadC<ItemController>().WarningCount());
		} else if( UserModel.myUser.isOverUnit){
			GameCore.instance.StartCoroutine (GameCore.instance.LoadC<UnitController>().WarningCount());
		} else {
			GameCore.instance.StartCoroutine (GameCore.instance.LoadC<WorldController> ().NormalWorld ());
		}
	}


	// このシーンで戻るを押下した場合のコントローラー名
	public override string GetBackContollerName() {
		return string.Empty;
	}
	// このシーンで戻るを押下した場合のメソッド
	public override string GetBackMethodName() {
		return string.Empty;
	}
}

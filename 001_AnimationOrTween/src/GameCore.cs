/*
 * A single scene-wide MonoBehaviour sets frame rate, speed and logging, then starts the main
 * controller and serves the game as a hub. A second copy destroys itself in Start, and other code
 * reaches the survivor through the static instance. It finds child containers by name when they
 * are not assigned and adds controllers as components on the Controllers object. It also caches
 * atlases from downloaded asset bundles and drives the loading overlay and the fades placed under
 * Front.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

public class GameCore : MonoBehaviour {
	private   const int			ALPHA_FADE_MAX  = 10;
	protected static GameCore	_instance;
	int refreshCount = 0;

	#region	オブジェクト
	[SerializeField]
	private   GameObject		mainObject;
	[SerializeField]
	private   GameObject		fixObject;
	[SerializeField]
	private   GameObject		frontObject;
	[SerializeField]
	private   GameObject		uiCameraObject;
	[SerializeField]
	private   GameObject		controllersObject;
	[SerializeField]
	private   GameObject		panelObject;
	[SerializeField]
	private   CommonFrontAction	commonFrontActionObject;
	[SerializeField]
	private   GameObject		nowLoadObject;
	#endregion

	#region	初期化
	public void Init() {
		ActiveNowLoad(false);
		// vSyncCount must be 0 for targetFrameRate to take effect, because Unity ignores the
		// target while vsync is on.
		Application.targetFrameRate = 60 ;
		QualitySettings.vSyncCount = 0 ;
		// A url set before Init (by the start, from its setting) is kept.
		if (string.IsNullOrEmpty(GameApi.url)) GameApi.url = GameDefine.ApiUrl;
        Time.timeScale = GetDefaultGameSpeed() ;
        // ログ
        if (!GameDefine.is_develop && !GameDefine.is_DevelopAndRelease)
        {
            // Turns off Debug.Log output in builds that are neither develop nor
            // develop-and-release, so the QualityLevel line below only prints in those builds.
            Debug.logger.logEnabled = false;
        }
		Debug.Log("QualityLevel:" + QualitySettings.GetQualityLevel());
	}
	#endregion

	#region	カプセル
	// Use this for initialization
	void Start () {
		// Counts every GameCore in the scene, this one included. With more than one, this object
		// is destroyed at once and skips Init.
		if(GameObject.FindObjectsOfType<GameCore>().Length > 1) {
			//	これ以上、ゲームコアを生成させない
			DestroyImmediate(this.gameObject);
			return ;
		}
		else {
			this.Init();
			// LoadC adds MainController to Controllers if it is not there yet, then its Confirm
			// coroutine runs on this object.
			StartCoroutine(LoadC<MainController>().Confirm());
		}
	}
	
	public static GameCore instance {
		get {
			// The lookup is cached and repeated only if the cached object has been destroyed,
			// since Unity treats a destroyed object as null here.
			if(_instance == null) {
				_instance = GameObject.FindObjectOfType<GameCore>();
			}
			return _instance;
		}
	}
	#endregion
	
	#region	各コントロール
	public GameObject Main {
		get {
			// Uses the assigned field if set. Otherwise it finds the child named "Main" and stores
			// it, so later reads skip the search; the getters below follow the same pattern.
			return mainObject ?? (mainObject = CustomGameObject.FindChild( this.gameObject, "Main" ));
		}
	}
	public GameObject Fix {
		get {
			return this.fixObject ?? (this.fixObject = CustomGameObject.FindChild( this.gameObject, "Fix" ));
		}
	}
	public GameObject Front {
		get {
			return this.frontObject ?? (this.frontObject = CustomGameObject.FindChild( this.gameObject, "Front" ));
		}
	}
	public GameObject  ACamera {
		get {
			return this.uiCameraObject ?? (this.uiCameraObject = CustomGameObject.FindChild( this.gameObject, "ACamera" ));
		}
	}
	public GameObject  Controllers {
		get {
			return this.controllersObject ?? (this.controllersObject = CustomGameObject.FindChild( this.gameObject, "Controllers" ));
		}
	}
	public GameObject  CacheObject {
		get {
			return CacheTextureManager.Instance.gameObject ;
		}
	}
	public GameObject  PanelObjects {
		get {
			return this.panelObject ?? (this.panelObject = CustomGameObject.FindChild( this.gameObject, "PanelObjects" ));
		}
	}
	#endregion

	public void Refresh(bool forceReflash = false) {
		CacheTextureManager.Instance.AllClearChild();
		CustomGameObject.AllClearChild( Main );
    }
	
	public IEnumerator CorRefresh()
	{
		AsyncOperation syncOp = Resources.UnloadUnusedAssets ();
		// Waits at most one frame, so the coroutine can end before the unload has finished.
		if(!syncOp.isDone)
		{
			yield return null;
		}
	}

	public void RefreshResource() {
		Resources.UnloadUnusedAssets ();
	}

	#region	コントローラー
	/// <summary>
	/// Uses the short type name, so the component is looked up and, if missing, created from that
	/// name.
	/// </summary>
	public T  LoadC<T>() {
		string name = typeof(T).Name;
		return (T)this.LoadC(name);
	}
	
	public object LoadC(string name) {
		object target = Controllers.GetComponent(name);
		if( target == null ) {
			// Type.GetType with a bare name only finds types without a namespace. Each controller
			// type gets one component, which later calls reuse.
			target = Controllers.AddComponent(Type.GetType(name));
		}
		return target;
	}
	#endregion

	public void SetSelectFooter( int num ) {
		CommonFrontAction.selectFooter = num;
	}
	
	#region	クリックイベント
	void UseEventCamera( bool active ) {
		// Turning every input source off on each UICamera under this object blocks all clicks and
		// touches until they are turned back on.
		var uiCameras = this.gameObject.GetComponentsInChildren<UICamera>();
		foreach(var uiCamera in uiCameras ) {
			uiCamera.useMouse = active;
			uiCamera.useTouch = active;
			uiCamera.useController = active;
			uiCamera.useKeyboard = active;
		}
	}
	
	public void ActiveClick(bool active) {
		UseEventCamera (active);
	}
	#endregion

	public void AllMainButtonEnable(bool enable){
		GameObject main = GameCore.instance.Main;
		ButtonAction[] buttonAction = main.GetComponentsInChildren<ButtonAction>();
		foreach(ButtonAction action in buttonAction){
			action.SetEnableButton(enable);
		}
	}

	#region 音
	public void PlayBGM( int index ) {
		SoundManager.Instance.PlayBGM( index );
	}
	public void PlaySE( int index ) {
		SoundManager.Instance.PlaySE( index );
	}
	#endregion

	#region	通信中
	public GameObject NowLoadObject {
		get {
			return this.nowLoadObject ?? ( this.nowLoadObject = CustomGameObject.FindChild( this.Fix, "NowLoad" ) );
		}
	}

	public void ActiveNowLoad(bool active, string label = "通信中...") {
		GameObject obj = NowLoadObject;
		if( obj != null ) {
			obj.SetActive( active );
			// The label is rewritten on every call, so custom text lasts only until the next call
			// without one. Nothing happens when the overlay is missing.
			CustomGameObject.FindChild(obj, "Label").GetComponent<UILabel>().text = label;
		}
	}

	public bool IsActiveNowLoad() {
		bool result = false;
		GameObject obj = NowLoadObject;
		if( obj != null ) {
			result = obj.activeSelf;
		}
		return result;
	}
	#endregion

	#region	アトラス＆カメラ
	
	//	全アトラスをメモリ内にキャッシュする
	public IEnumerator InitAtlas() {
		// Only the full, frame and item categories are preloaded, one atlas per frame, each marked
		// non-deletable.
		List<MasterDownloadModel> masterDownloads = MasterDownloadModel.GetAll().FindAll(x => x.category == "full" || x.category == "frame" || x.category == "item");
		foreach(MasterDownloadModel masterDownload in masterDownloads) {
			this.CreateAtlas(masterDownload.key, true);
			yield return null;
		}
	}

	//	指定したアトラスをメモリ内にキャッシュする
	public GameObject CreateAtlas(string name, bool isNonDelete = false) {
		GameObject atlasObj = CacheTextureManager.Instance.GetCacheObject(name);
		if (atlasObj != null) {
			return atlasObj;
		}
		MasterDownloadModel masterDownload = MasterDownloadModel.FindByKey(name);
		// Returns null when the key has no download entry or its bundle fails to load.
		if (masterDownload == null) {
			return null;
		}


		AssetBundle assetBundle = null;
		assetBundle = masterDownload.LoadAssetBundle();


		if (assetBundle == null) {
			return null;
		}

		GameObject cacheObject = CacheTextureManager.Instance.CreateCacheAtlasObject(name, isNonDelete, ref assetBundle);
		return cacheObject;
	}

	public UIAtlas CreateUIAtlas(string name, bool isNonDelete = false) {
		GameObject atlasObj = CreateAtlas(name, isNonDelete);
		if (atlasObj != null) {
			return atlasObj.GetComponent<UIAtlas>();
		}
		return null;
	}
	#endregion
	#region	フェード
	public IEnumerator FadeStart(int depth = 9001) {
		// An old fade is destroyed at once, and one frame passes before the new one is created.
		if (FadeDelete()) {
			yield return null ;	
		}
		FadeAction Fade = FadeAction.Create(instance.Front, depth,0.1f);
		Fade.Play(true);
		yield return null;
		yield return null;
		SoundManager.Instance.RemoveSeDefault();

		yield return null;
		while(Fade != null && !Fade.isComplete) yield return null;
	}

	public IEnumerator FadeStartForWhite(int depth = 90, float time = 0.1f) {
		FadeDelete();
		FadeAction Fade = FadeAction.CreateForWhite(instance.Front, depth,time);
		Fade.Play(true);
		while(Fade != null && !Fade.isComplete) yield return null;
		yield return null;
	}

	public IEnumerator FadeQueueStartForWhite(int queue = 3001, float time = 0.1f) {
		FadeDelete();
		// Depth is 0 here; draw order comes from the render queue set next, starting at queue
		// (3001 by default).
		FadeAction Fade = FadeAction.CreateForWhite(instance.Front, 0, time);
		Fade.SetRenderQueue (queue, UIPanel.RenderQueue.StartAt);
		Fade.Play(true);
		while(Fade != null && !Fade.isComplete) yield return null;
		yield return null;
	}

	public IEnumerator FadeEnd () {
		// Unused assets are unloaded before the fade-out, and a GC run follows two frames after it
		// starts.
		instance.RefreshResource() ;
		yield return null ;
		GameObject Fade = CustomGameObject.FindChild(instance.Front, FadeAction.FADE_NAME); 
		if (Fade != null) {
			Fade.GetComponent<FadeAction>().Play(false);
			yield return null;
			yield return null;
			// The loop below ends only once the fade object is destroyed, which Unity reports as
			// null.
			System.GC.Collect() ;
			while(Fade != null) yield return null;
		}
		else {
			yield break;	
		}
	}

	public bool FadeDelete() {
		GameObject Fade = CustomGameObject.FindChild(instance.Front, FadeAction.FADE_NAME); 
		if (Fade != null) {
			DestroyImmediate(Fade);
			return true;
		}
		return false;
	}

	public bool isFade() {
		GameObject Fade = CustomGameObject.FindChild(instance.Front, FadeAction.FADE_NAME); 
		if (Fade != null) {
			return true;
		}
		return false;

	}

	public int GetFrontChildCount() {
		if (Front != null) {
			return CustomGameObject.GetChildCount( Front );
		}
		return 0;
	}
	public int GetMainChildCount() {
		if (Main != null) {
			return CustomGameObject.GetChildCount( Main );
		}
		return 0;
	}

	//	ウィンドウが１つでも出ているかどうか
	public bool IsShowAnyWindow() {
		// Example: one child under Main and one under Front gives 2, so the result is true. A
		// single child under Main gives 1, so it is false.
		int result = instance.GetFrontChildCount ();
		result     += instance.GetMainChildCount();
		if (result >= 2) {
			return true;
		}
		return false;
	}
	#endregion

	#region	αフェード演出
	public IEnumerator AlphaFadeIn(Action<float> func, int fadeFrame = ALPHA_FADE_MAX) {
		// With fadeFrame 10, func gets 0.9, 0.8 and so on down to 0.0, one value per frame. It is
		// never passed 1.0, and with 0 or fewer frames it is never called.
		for (int i = 1 ; i <= fadeFrame; i ++) {
			func( 1.0f - (float)i / fadeFrame);
			yield return null ;
		}
	}

	//	alphaOut演出を行う
	public IEnumerator AlphaFadeOut(Action<float> func, int fadeFrame = ALPHA_FADE_MAX) {
		// Mirrors AlphaFadeIn: with 10 frames, func gets 0.1 up to 1.0, one value per frame.
		for (int i = 1 ; i <= fadeFrame ; i ++) {
			func( (float)i / fadeFrame);
			yield return null;
		}
	}
	#endregion

	#region	ゲームスピード
	public float GetDefaultBattleSpeed(){
		return 1.5f;
	}

	public float GetBattleWarningSpeed() {
		float normalSpeed = GetDefaultBattleSpeed();
		return normalSpeed + normalSpeed;
	}

	public float GetBattleSpeed() {
		float defaultSpeed = GetDefaultBattleSpeed();

		if(UserModel.myUser.isDebugOptionAutoSpeed)
		{
			// The debug auto-speed option overrides the speed setting.
			return 6.0f ;
		}
		
		// Example: an option value of 2 gives 1.5 + 2.0 = 3.5.
		return defaultSpeed + ( 1.0f * UserModel.myUser.optionSpdOption );
	}
	public float GetDefaultGameSpeed() {
		return 1.0f ;
	}
	#endregion

	// SE番号 (GameView.UpdateButtonAction の se、既定は 1)
	public enum SEType {
		ENTER = 1,
	}

	#region Delegate
	public delegate void 			   Callback();
	public delegate void			   CallbackAndParam(object param);
	public delegate IEnumerator 		CallbackAsync();
	#endregion
}

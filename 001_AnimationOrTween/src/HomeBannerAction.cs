/*
 * Builds one home or shop banner button from an InfoHomeBannerModel and routes its tap by the
 * model's method string. Generate and GenerateShop differ only in the prefab. Each one adds this
 * component, stores the model and row with Setting, and then calls UpdateUI, which needs both. A
 * separate pointer sprite, made by GenerateForPointer and assigned to Pointer by the caller, is
 * switched between off and red by ActivePointer.
 */
using UnityEngine;
using System.Collections.Generic;

public class HomeBannerAction : CommonObjectAction {

	// バナー情報
	private InfoHomeBannerModel infoHomeBanner;

	// 表示点
	public GameObject Pointer;

	/// <summary>
	/// 生成
	/// </summary>
	/// <param name="parent">Parent.</param>
	public static GameObject Generate(GameObject parent, InfoHomeBannerModel infoHomeBanner, int line) {
		GameObject obj = GameView.CreateParts("Button/HomeBanner", parent);
		obj.AddComponent<HomeBannerAction> ();
		// Setting must come before UpdateUI, which reads infoHomeBanner and line.
		obj.GetComponent<HomeBannerAction> ().Setting (infoHomeBanner, line);
		obj.GetComponent<HomeBannerAction> ().UpdateUI ();
		return obj;
	}

	public static GameObject GenerateShop(GameObject parent, InfoHomeBannerModel infoHomeBanner, int line) {
		GameObject obj = GameView.CreateParts("Button/ShopBanner", parent);
		obj.AddComponent<HomeBannerAction> ();
		obj.GetComponent<HomeBannerAction> ().Setting (infoHomeBanner, line);
		obj.GetComponent<HomeBannerAction> ().UpdateUI ();
		return obj;
	}

	public static GameObject GenerateForPointer(GameObject parent) {
		// Only instantiates the pointer part; it is tied to no banner until the caller sets
		// Pointer.
		GameObject obj = GameView.CreateParts("Button/BannerPointer", parent);
		return obj;
	}


	/// <summary>
	/// バナーの情報を設定
	/// </summary>
	/// <param name="infoHomeBanner">Info home banner.</param>
	public void Setting (InfoHomeBannerModel infoHomeBanner, int line) {
		this.line = line;
		this.infoHomeBanner = infoHomeBanner;
	}

	public void ActivePointer(bool active) {
		// Banners without a pointer keep working, and Unity's bool test also treats a destroyed
		// pointer as absent.
		if (!Pointer) {
			return;
		}
		Pointer.GetComponent<UISprite> ().spriteName = !active ? "slidericon_off" : "slidericon_on_red";
	}


	/// <summary>
	/// UIの更新
	/// </summary>
	public void UpdateUI () {
		// The atlas is set first so the sprite name applied next is taken from the banner's own
		// atlas.
		gameObject.GetComponent<UISprite> ().atlas = infoHomeBanner.atlas;
		GameView.UpdateAllSprite (this.gameObject, infoHomeBanner.spriteName);

		CustomGameObject.SetPositionY (this.gameObject, 392 * line);
		GameView.UpdateButtonAction (this.gameObject, Action, COMMON_BUTTON.HOME);
	}

	/// <summary>
	/// バナーをタップした時の挙動
	/// </summary>
	public void Action() {
		// イベントに飛ぶ
		if (infoHomeBanner.method == "Event") {
			// Dispatch is by exact string match, and a method with no matching branch makes the
			// tap do nothing.
			GotoEvent ();
		} else if (infoHomeBanner.method == "Gacha") {
			// アイテムが過負荷な場合
			if (UserModel.myUser.isOverItem ) {
				// Gacha, World and Event taps first show the item or unit overflow warning, item
				// first, and reach their screen only when neither limit is exceeded.
				GameCore.instance.StartCoroutine (GameCore.instance.LoadC<ItemController>().WarningCount());
			} else if( UserModel.myUser.isOverUnit){
				GameCore.instance.StartCoroutine (GameCore.instance.LoadC<UnitController>().WarningCount());
			} else {
				// ガチャに飛ぶ
				// 前線ガチャに飛ぶ
				GameCore.instance.StartCoroutine (
					GameCore.instance.LoadC<GachaController> ().DataLoad (GACHA_TYPE.FORNTLINE)
				);
			}

		} else if (infoHomeBanner.method == "World") {
			// アイテムが過負荷な場合
			if (UserModel.myUser.isOverItem ) {
				GameCore.instance.StartCoroutine (GameCore.instance.LoadC<ItemController>().WarningCount());
			} else if( UserModel.myUser.isOverUnit){
				GameCore.instance.StartCoroutine (GameCore.instance.LoadC<UnitController>().WarningCount());
			} else {
				// 世界を分けて出現させる場合
				GameValue.selectWorld = (int)SELECT_WORLD.NORMAL;
				// selectWorld is set to NORMAL here for the normal world list, the same value
				// GotoEvent sets before the event world list.
				GameCore.instance.StartCoroutine (GameCore.instance.LoadC<WorldController> ().NormalWorld ());
			}

		} else if (infoHomeBanner.method == "Unit") {
			GameCore.instance.StartCoroutine (GameCore.instance.LoadC<UnitController>().Top ());

		} else if (infoHomeBanner.method == "Arena") {
			GameCore.instance.StartCoroutine (GameCore.instance.LoadC<ArenaController>().Top ());

		} else if (infoHomeBanner.method == "ArenaInfo") {
			GameCore.instance.StartCoroutine (GameCore.instance.LoadC<ArenaController>().Infomation ());

		} else if (infoHomeBanner.method == "Help") {
			WebViewWindowAction.Create (GameCore.instance.Main, "ヘルプ", string.Empty, MasterDefineModel.GetValueToString ("HELP_URL"));

		} else if (infoHomeBanner.method == "Beginner") {
			// The URL is the ORDER_URL define, then the banner param as type and the user's game
			// key as game_key, joined with & only.
			WebViewWindowAction.Create (GameCore.instance.Main, "初心者ミッション", string.Empty, MasterDefineModel.GetValueToString ("ORDER_URL") + "&type=" + infoHomeBanner.param + "&game_key=" + UserModel.myUser.gameKey);

		} else if (infoHomeBanner.method == "Coin") {
			GameCore.instance.StartCoroutine (GameCore.instance.LoadC<PointController>().List ());

		} else if (infoHomeBanner.method == "News") {
			WebViewWindowAction.Create (GameCore.instance.Main, "インフォメーション", string.Empty, MasterDefineModel.GetValueToString ("INFO_NEWS_URL"));
				
		} else if (infoHomeBanner.method == "NewsDetail") {
			// NewsDetail appends param to the detail URL define. WebView and Browser use param
			// itself as the whole URL, in an in-game window and through Application.OpenURL
			// respectively.
			WebViewWindowAction.Create (GameCore.instance.Main, "インフォメーション", string.Empty, MasterDefineModel.GetValueToString ("INFO_NEWS_DETAIL_URL") + infoHomeBanner.param);
				
		} else if (infoHomeBanner.method == "WebView") {
			WebViewWindowAction.Create (GameCore.instance.Main, string.Empty, string.Empty, infoHomeBanner.param);

		} else if (infoHomeBanner.method == "Browser") {
			Application.OpenURL(infoHomeBanner.param);

		}
	}

	/// <summary>
	/// イベントに飛ぶ
	/// </summary>
	private void GotoEvent() {
		{
			// アイテムが過負荷な場合
			if (UserModel.myUser.isOverItem ) {
				// Applies the same overflow checks as Gacha and World, then opens the event world
				// list with selectWorld set to NORMAL.
				GameCore.instance.StartCoroutine (GameCore.instance.LoadC<ItemController>().WarningCount());
			} else if( UserModel.myUser.isOverUnit){
				GameCore.instance.StartCoroutine (GameCore.instance.LoadC<UnitController>().WarningCount());
			} else {
				// 世界を分けて出現させる場合
				GameValue.selectWorld = (int)SELECT_WORLD.NORMAL;
				GameCore.instance.StartCoroutine (GameCore.instance.LoadC<WorldController> ().EventWorld ());
			}
		}
	}
}

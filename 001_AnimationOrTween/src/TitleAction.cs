/*
 * Title screen. Update refreshes the user ID label, and UpdateUI wires the game start, convert and
 * build-dependent debug buttons. Game start loads existing data when GameValue.isCreateUser is set
 * and otherwise creates a user; both run as coroutines on GameCore. Serialized child references
 * are found by path on first access when left empty. The debug getters without a field search
 * again on every call. The debug actions clear the user key and party, delete cache or save
 * folders, reset the tutorial, or schedule a test notification.
 */
using UnityEngine;
using Facebook.Unity;

public class TitleAction:CommonUIAction {

	[SerializeField]
	private GameObject idObject = null;
	[SerializeField]
	private GameObject gameStartObject = null;
	[SerializeField]
	private GameObject versionLabelObject = null;
	[SerializeField]
	private GameObject buttonObject = null;
	[SerializeField]
	private GameObject debugObject = null;
	[SerializeField]
	private GameObject debug2Object = null;

	public TitleAction () {}

	/// <summary>
	/// Mission clear handling is switched off as soon as the title component wakes.
	/// </summary>
	protected override void Awake () {
		SingletonMonoBehaviour<GameManager>.Instance.isEnableMissionClear = false;
	}

	public static GameObject Create (GameObject parent, int depth) {
		GameObject game_object = GameView.CreateUIPanel<TitleAction>("Title/Title", parent, -1);
		return game_object;
	}

	private GameObject IDObject {
		get {
			// Returns the serialized reference when it is set. Otherwise it finds BottomAnchor/ID
			// once and stores it for later calls.
			return idObject ?? (idObject = CustomGameObject.FindChild(gameObject, "BottomAnchor/ID"));
		}
	}

	private GameObject GameStartObject {
		get {
			return gameStartObject ?? (gameStartObject = CustomGameObject.FindChild(gameObject, "GameStart"));
		}
	}

	private GameObject VersionLabelObject {
		get {
			return versionLabelObject ?? (versionLabelObject = CustomGameObject.FindChild(gameObject, "BottomAnchor/RightHead/Label"));
		}
	}

	private GameObject ButtonObject {
		get {
			return buttonObject ?? (buttonObject = CustomGameObject.FindChild(gameObject, "BottomAnchor/Button"));
		}
	}

	private GameObject DebugObject {
		get {
			return debugObject ?? (debugObject = CustomGameObject.FindChild(gameObject, "BottomAnchor/Debug"));
		}
	}

	private GameObject Debug2Object {
		get {
			return debug2Object ?? (debug2Object = CustomGameObject.FindChild(gameObject, "BottomAnchor/Debug2"));
		}
	}

	private GameObject DebugCash {
		get {
			return CustomGameObject.FindChild(gameObject, "BottomAnchor/DebugCashe");
		}
	}

	private GameObject DebugAssetBudle {
		get {
			return CustomGameObject.FindChild(gameObject, "BottomAnchor/DebugAssetBundle");
		}
	}

	private GameObject DebugTutorial {
		get {
			return CustomGameObject.FindChild(gameObject, "BottomAnchor/DebugTutorial");
		}
	}

	private GameObject DebugLocalNotification {
		get {
			return CustomGameObject.FindChild(gameObject, "BottomAnchor/DebugLocalNotification");
		}
	}

	private UILabel DebugRevLabel {
		get {
			return CustomGameObject.FindComponent<UILabel>(gameObject, "BottomAnchor/DebugRev");
		}
	}

	public override void Update () {
		// Running this in Update lets the label follow any change to gameId. An empty id clears
		// the text instead of showing a bare "ID:".
		if (UserModel.myUser.gameId != string.Empty) {
			IDObject.GetComponent<UILabel>().text = "ID:" + UserModel.myUser.gameId;
		} else {
			IDObject.GetComponent<UILabel>().text = string.Empty;
		}
	}

	public void UpdateUI () {
		UpdateGameStart();
		VersionLabelObject.GetComponent<UILabel>().text = "ver " + GameDefine.app_version;
		GameView.UpdateButtonAction(ButtonObject, ActionConvert, CommonUIAction.ClickState.ClickRelease);
		// Development builds wire and show the user reset, cache, save-data, tutorial and
		// notification buttons, plus the revision label. Develop-and-release builds show only the
		// user reset, cache and save-data buttons. Any other build hides the debug buttons.
		if (GameDefine.is_develop) {
			GameView.UpdateButtonAction(DebugObject, Action, ClickState.ClickRelease);
			GameView.UpdateButtonAction(Debug2Object, Action2, ClickState.ClickRelease);
			DebugObject.SetActive(true);
			GameView.UpdateButtonAction(DebugCash, DebugCasheDelete, ClickState.ClickRelease);
			DebugCash.SetActive(true);
			GameView.UpdateButtonAction(DebugAssetBudle, DebugSaveDataDelete, ClickState.ClickRelease);
			DebugAssetBudle.SetActive(true);
			GameView.UpdateButtonAction(DebugTutorial, DebugTutorialReset, ClickState.ClickRelease);
			DebugTutorial.SetActive(true);
			TextAsset rev = Resources.Load("Other/rev") as TextAsset;
			if (rev != null) {
				DebugRevLabel.gameObject.SetActive(true);
				// Every "$" in the resource text is removed before display. The label stays as it
				// is when Other/rev cannot be loaded.
				DebugRevLabel.text = rev.text.Replace("$", string.Empty);
			}
			GameView.UpdateButtonAction(DebugLocalNotification, DebugSetLocalNotification, ClickState.ClickRelease);
			DebugLocalNotification.SetActive(true);
		} else if (GameDefine.is_DevelopAndRelease) {
			GameView.UpdateButtonAction(DebugObject, Action, ClickState.ClickRelease);
			GameView.UpdateButtonAction(Debug2Object, Action2, ClickState.ClickRelease);
			DebugObject.SetActive(true);
			GameView.UpdateButtonAction(DebugCash, DebugCasheDelete, ClickState.ClickRelease);
			DebugCash.SetActive(true);
			GameView.UpdateButtonAction(DebugAssetBudle, DebugSaveDataDelete, ClickState.ClickRelease);
			DebugAssetBudle.SetActive(true);
		} else {
			DebugAssetBudle.SetActive(false);
			DebugCash.SetActive(false);
			DebugObject.SetActive(false);
			DebugTutorial.SetActive(false);
			DebugLocalNotification.SetActive(false);
		}
	}

	private void Action () {
		GameObject warning_ui = WarningAction.Create(GameCore.instance.Main, 50000);
		warning_ui.GetComponent<WarningAction>().UpdateUI("デバッグ", "ユーザーを初期化しました");
		// The warning opens at depth 50000 first. Then the stored game key is cleared and the
		// selected party goes back to 1.
		UserModel.myUser.gameKey = string.Empty;
// 000443 パーティ初期化
		UserModel.myUser.selectParty = 1;
	}

	private void ActionConvert () {
		GameCore.instance.StartCoroutine(GameCore.instance.LoadC<ConvertController>().ConvertConfirm());
	}

	private void Action2 () {
		GameCore.instance.StartCoroutine(GameCore.instance.LoadC<UserController>().BattleEnd());
	}

	private void UpdateGameStart () {
		GameView.UpdateButtonAction(GameStartObject, ExecuteGameStart);
	}

	public void ExecuteGameStart () {
		if (GameValue.isCreateUser) {
			GameCore.instance.StartCoroutine(GameCore.instance.LoadC<UserController>().DataLoad());
		} else {
			GameCore.instance.StartCoroutine(GameCore.instance.LoadC<UserController>().Create());
		}
	}

	/**
	 * キャッシュ削除
	 */
	private void DebugCasheDelete () {
		// Deletes the game data folder, Unity's cached asset bundles and the SDK temporary cache
		// folder, then reports it in a warning at depth 50000.
		DeleteFolder(GameDefine.DataPath);
		Caching.CleanCache();
		DeleteFolder(Utage.FileIOManagerBase.SdkTemporaryCachePath);
		GameObject warning_ui = WarningAction.Create(GameCore.instance.Main, 50000);
		warning_ui.GetComponent<WarningAction>().UpdateUI("デバッグ", "キャッシュを削除しました");
	}

	private void DebugSaveDataDelete () {
		// Removes every PlayerPrefs key and the SDK persistent data folder.
		PlayerPrefs.DeleteAll();
		DeleteFolder(Utage.FileIOManagerBase.SdkPersistentDataPath);
		GameObject warning_ui = WarningAction.Create(GameCore.instance.Main, 50000);
		warning_ui.GetComponent<WarningAction>().UpdateUI("デバッグ", "セーブデータを削除しました");
	}

	public void DebugTutorialReset () {
		GameCore.instance.StartCoroutine(GameCore.instance.LoadC<DebugController>().TutorialReset());
	}


	public void DebugSetLocalNotification () {
		// Calls GameManager.SetLocalNotification with fixed test arguments and a debug title.
		SingletonMonoBehaviour<GameManager>.Instance.SetLocalNotification(0, "通知デバッグ", 1);
	}


	private static void DeleteFolder (string path) {
		// Deletes the folder recursively with all its contents. A missing folder is only logged
		// and never passed to Directory.Delete, which would throw for a path that does not exist.
		if (System.IO.Directory.Exists(path)) {
			System.IO.Directory.Delete(path, true);
			Debug.Log("Delete " + path);
		} else {
			Debug.Log("Not found " + path);
		}
	}
}

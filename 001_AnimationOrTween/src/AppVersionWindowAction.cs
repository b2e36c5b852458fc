/*
 * Shows an app update notice whose title, detail and NG behaviour depend on
 * GameLogin.versionStatus, which is read again on every property access. Create builds the
 * "Window/Warning" panel, attaches this component, puts its main panel one above the requested
 * depth, then calls Init, UpdateUI and PlayWindow in that order. OK opens GameLogin.updateUrl. NG
 * with status 2 changes the status to 1 and starts the download controller before the window
 * closes.
 */
using UnityEngine;

public class AppVersionWindowAction : CommonWindowAction {

	public static GameObject Create(GameObject parent, int depth){
		GameObject gameObject = GameView.CreatePanel("Window/Warning", parent, depth);
		gameObject.AddComponent<AppVersionWindowAction>();
		gameObject.GetComponent<AppVersionWindowAction>().MainPanel.GetComponent<UIPanel>().depth = depth + 1;
		gameObject.GetComponent< AppVersionWindowAction >().Init();
		gameObject.GetComponent< AppVersionWindowAction >().UpdateUI();
		gameObject.GetComponent< AppVersionWindowAction >().PlayWindow();
		return gameObject;
	}

	protected override string title { get {
			// Status 1 and any value other than 0, 1 or 2 give an empty title. The detail getter
			// below follows the same rule.
			if(GameLogin.versionStatus == 0)
				return "アプリ更新";
			else if(GameLogin.versionStatus == 1)
				return "";
			else if(GameLogin.versionStatus == 2)
				return "確認";
			return string.Empty; } }
	protected override string detail { get {
			if(GameLogin.versionStatus == 0)
				return "最新バージョンがあります。";
			else if(GameLogin.versionStatus == 1)
				return "";
			else if(GameLogin.versionStatus == 2)
				return "最新バージョンがあります。\n\n更新なしでも遊ぶことができますが、最新版にすることをおすすめします。";
			return string.Empty; } }
	protected override string buttonTextOK { get { return "更新する"; } }
	protected override string buttonTextNG { get { return "更新しない"; } }

	public override void Init(){
		base.Init();
	}

	public void UpdateUI(){

	}

	public override void ActionOK(){
		// After the link opens, the base NG handling runs rather than base.ActionOK.
		Application.OpenURL(GameLogin.updateUrl);
		base.ActionNG();
	}
	public override void ActionNG(){
		if (GameLogin.versionStatus == 0) {

		}else if(GameLogin.versionStatus == 1) {

		}else if(GameLogin.versionStatus == 2) {
			// Once the status is set to 1, later reads of title and detail return empty strings.
			GameLogin.versionStatus = 1;
			GameCore.instance.StartCoroutine(GameCore.instance.LoadC<DownloadController>().Execute());
		}
		base.ActionNG();
	}
}

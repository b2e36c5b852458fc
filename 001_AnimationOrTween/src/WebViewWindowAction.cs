/*
 * Window that shows a URL in a native web view. Create calls Init to store title, detail and URL,
 * then PlayWindow. ActionOpenWindow binds the close button and opens the web view, offset by a
 * value scaled to screen width. ActionClose hides the shared web view before destroying the
 * window. ChangeScreen briefly leaves fullscreen with the status bar shown, then returns to
 * fullscreen.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class WebViewWindowAction : CommonWindowAction
{
	string tmp_title = "インフォメーション";
	string tmp_detail = string.Empty;
	string tmp_url = string.Empty;

	/// <summary>
	/// Added to the width-scaled value to form the web view's second Init argument.
	/// </summary>
	int margin = 105;

	/// <summary>
	/// 呼び出し
	/// </summary>
	public static GameObject Create(GameObject parent, string title, string detail, string url, int depth = 30000)
	{
		Debug.Log(url);
		GameObject obj = GameView.CreatePanel("Network/NetworkInfo", parent, depth);
		obj.AddComponent<WebViewWindowAction>();
		obj.GetComponent<WebViewWindowAction>().MainPanel.GetComponent<UIPanel>().depth = depth + 1;

		obj.GetComponent<WebViewWindowAction>().Init(title, detail, url);
		obj.GetComponent<WebViewWindowAction>().UpdateUI();
		obj.GetComponent<WebViewWindowAction>().PlayWindow();

		return obj;
	}

	public void Init(string title, string detail, string url)
	{
		tmp_title = title;
		tmp_detail = detail;
		tmp_url = url;

		Init();
	}

	/// <summary>
	/// ウィンドウ名
	/// </summary>
	override protected string title { get { return tmp_title; } }

	/// <summary>
	/// ウィンドウ詳細
	/// </summary>
	override protected string detail { get { return tmp_detail; } }

	/// <summary>
	/// 画面更新
	/// </summary>
	public void UpdateUI()
	{
		
	}

	public override void ActionOpenWindow()
	{
		GameView.UpdateButtonAction(CustomGameObject.FindChild(Window, "ButtonClose"), new GameCore.Callback(ActionClose), 1);

		// mag = floor(width * 240 / 1280). Example: width 1080 gives floor(202.5) = 202, and
		// adding margin gives 307.
		int mag = Mathf.FloorToInt(Screen.width / (1280.0f / 240.0f));
		Debug.Log("x" + Screen.width + " y" + Screen.height + " mag" + (mag + margin));

		// webビュー出す
		UnityWebView.instance.Init(0, (mag + margin), 0, 0);
		UnityWebView.instance.Request(tmp_url);
	}

	public override void ActionClose()
	{
		// The web view is a shared instance that outlives this window, so it is hidden before the
		// window goes away.
		UnityWebView.instance.SetActive(false);
		Destroy(this.gameObject);
	}

	void OnApplicationPause(bool pauseStatus)
	{
		if (pauseStatus)
		{
		}
	}

	public IEnumerator ChangeScreen()
	{
		// Realtime waits are unaffected by Time.timeScale. Fullscreen is off for about 0.4
		// seconds.
		yield return new WaitForSecondsRealtime(0.1f);
		Screen.fullScreen = false;
		AndroidStatusBar.StatusBarShow();
		yield return new WaitForSecondsRealtime(0.4f);
		Screen.fullScreen = true;
	}
}

/*
 * Server communication error window. Create adds the component, stores the message, then calls
 * Init, UpdateUI and PlayWindow in that order. UpdateUI puts the window in single-button mode. The
 * "to title" action starts MainController.Title, then closes the window through the base ActionNG.
 * The retry action is not overridden, so it uses the base behavior.
 */
using UnityEngine;

public class WarningBackTitleAction : CommonWindowAction
{
	private string errorMessage = string.Empty;

	/// <summary>
	/// 呼び出し
	/// </summary>
	public static GameObject Create(int depth, string errorMsg = "")
	{
		GameObject obj = GameView.CreatePanel("Window/Warning", GameCore.instance.Main, depth);
		obj.AddComponent<WarningBackTitleAction>();
		obj.GetComponent<WarningBackTitleAction>().MainPanel.GetComponent<UIPanel>().depth = depth + 1;
		obj.GetComponent<WarningBackTitleAction>().errorMessage = errorMsg;

		obj.GetComponent<WarningBackTitleAction>().Init();
		obj.GetComponent<WarningBackTitleAction>().UpdateUI();
		obj.GetComponent<WarningBackTitleAction>().PlayWindow();

		return obj;
	}

	/* =================================================================================== */

	override protected string title { get { return "サーバー通信エラー"; } }

	override protected string detail { get { return "[FF0000]通信に失敗しました[-]\n\n※接続ができない場合、時間をおいてから確認してください。"; } }

	override protected string buttonTextOK { get { return "リトライ"; } }
	override protected string buttonTextNG { get { return "タイトルへ"; } }

	public void UpdateUI()
	{
		// 表示設定
		SingleMode();
	}

	public override void ActionNG()
	{
		// The title coroutine runs on GameCore, so it keeps going after the base call closes this
		// window.
		GameCore.instance.StartCoroutine(GameCore.instance.LoadC<MainController>().Title());
		base.ActionNG();
	}
}

/*
 * Shows the maintenance notice, using the title and text received at login, or fixed default text
 * when those are null or empty. Init clears the maintenance flag and switches the window to a
 * single button, labelled to go back to the title. Pressing it starts MainController.Title on
 * GameCore and then runs the base NG handling.
 */
using UnityEngine;

/// <summary>
/// メンテナンスのウィンドウのアクション
/// </summary>
public class MaintenanceWindowAction : CommonWindowAction {
    /// <summary>
    /// 生成
    /// </summary>
    public static GameObject Create(GameObject parent, int depth) {
        
        GameObject obj = GameView.CreatePanel("Window/Warning", parent, depth);
        obj.AddComponent<MaintenanceWindowAction>();

		UIPanel panel = obj.GetComponent<MaintenanceWindowAction>().MainPanel.GetComponent<UIPanel>();
		panel.depth = depth + 1;

		MaintenanceWindowAction comp = obj.GetComponent<MaintenanceWindowAction>();
        comp.Init();

        comp.UpdateUI();
        comp.PlayWindow();

        return obj;
    }

    /// <summary>
    /// タイトル
    /// </summary>
	protected override string title
	{
		get {
            // A null or empty login title falls back to the fixed default heading.
            string text = GameLogin.maintenanceTitle;

            if (CustomString.IsNullOrEmpty(text)) return "メンテナンスのお知らせ";

			return text;
        }
	}
    /// <summary>
    /// 詳細
    /// </summary>
	protected override string detail
	{
        get
        {
            // A null or empty login text falls back to the fixed default message.
            string text = GameLogin.maintenanceText;

            if (CustomString.IsNullOrEmpty(text)) return "メンテナンスを実施しております。\n\nご迷惑をお掛けいたします。\nよろしくお願い致します。";

            return text;
        }
	}

    /// <summary>
    /// NGボタンの表示
    /// </summary>
    protected override string buttonTextNG {
        get { return "タイトルへ"; }
    }

    /// <summary>
    /// 初期化
    /// </summary>
    public override void Init() {
        base.Init();
        // The flag is cleared as soon as the window is built, so it reads false once the notice
        // has been shown.
        GameLogin.isMaintenace = false;
        SingleMode();
    }

    public void UpdateUI() {

    }	

    /// <summary>
    /// キャンセルボタンアクション
    /// </summary>
    public override void ActionNG ()
	{
		// The title coroutine is started on GameCore before the base handler runs, so it keeps
		// running if the base handler closes this window.
		GameCore.instance.StartCoroutine(GameCore.instance.LoadC<MainController>().Title());
		base.ActionNG();
	}
}

/*
 * Shows a fixed warning that a unit could not be protected and asks the player to try again later.
 * Create builds the panel, sets the inner panel one depth above it, then runs Init, UpdateUI and
 * PlayWindow. UpdateUI only switches the window to single-button mode.
 */
using UnityEngine;

/// <summary>
/// 警告用のウィンドウのアクション
/// </summary>
public class NotUnitFavoriteAction : CommonWindowAction {
	/// <summary>
	/// 生成
	/// </summary>
	public static GameObject Create( int depth) {
		
		GameObject obj = GameView.CreatePanel("Window/Warning", GameCore.instance.Main, depth);
		obj.AddComponent<NotUnitFavoriteAction>();

		UIPanel panel = obj.GetComponent<NotUnitFavoriteAction>().MainPanel.GetComponent<UIPanel>();
		panel.depth = depth + 1;

		NotUnitFavoriteAction comp = obj.GetComponent<NotUnitFavoriteAction>();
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
		get {return "警告";}
	}
	
	/// <summary>
	/// 詳細
	/// </summary>
	protected override string detail
	{
		get {return "保護できませんでした\n時間をおいてから再度行ってください";}
	}
	
	public void UpdateUI() {
	    SingleMode();
	}
}

/*
 * Sort-order window for unit lists. Init binds twelve buttons, each passing its own sort code from
 * 0 to 11 to ActionSort. UpdateUI highlights the button whose code equals
 * UserModel.myUser.sortForUnit. ActionSort stores the chosen code and, when a callback was given,
 * runs ExecuteSort. ExecuteSort blocks clicks, shows a loading message, waits for the caller's
 * coroutine to re-sort, then restores the display and refreshes the highlight. The code for each
 * button must stay the same in Init and UpdateUI, or the highlight will mark the wrong button.
 */
using UnityEngine;
using System.Collections;

public class UnitSortAction : CommonWindowAction
{
	/// <summary>
	/// This is the caller's re-sort coroutine. When it is null, picking a sort only stores the
	/// code.
	/// </summary>
	GameCore.CallbackAsync callback;

	/// <summary>
	/// 呼び出し
	/// </summary>
	public static GameObject Create(GameObject parent, int depth, GameCore.CallbackAsync callback)
	{
		GameObject obj = GameView.CreatePanel("Window/SortWindow", parent, depth);
		obj.AddComponent<UnitSortAction>();
		obj.GetComponent<UnitSortAction>().MainPanel.GetComponent<UIPanel>().depth = depth + 1;

		obj.GetComponent<UnitSortAction>().Init(callback);
		obj.GetComponent<UnitSortAction>().UpdateUI();
		obj.GetComponent<UnitSortAction>().PlayWindow();

		return obj;
	}

	/* =================================================================================== */

	/// <summary>
	/// ウィンドウ名
	/// </summary>
	override protected string title { get { return "並び替え"; } }

	/// <summary>
	/// ウィンドウ詳細
	/// </summary>
	override protected string detail { get { return string.Empty; } }
	override protected string buttonTextNG { get { return "閉じる"; } }

	/// <summary>
	/// 初期化
	/// </summary>
	public void Init(GameCore.CallbackAsync callback)
	{
		Init();

		this.callback = callback;

		// Button numbers do not follow the codes. For example, Button8 sends 1, Button11 sends 9
		// and Button12 sends 0. Each value here equals the one UpdateUI compares for the same
		// button.
		GameView.UpdateButtonAction(CustomGameObject.FindChild(Window, "Sorts/Button1"), new GameCore.CallbackAndParam(ActionSort), 2, 1);	// ﾚｱﾘﾃ

		GameView.UpdateButtonAction(CustomGameObject.FindChild(Window, "Sorts/Button2"), new GameCore.CallbackAndParam(ActionSort), 3, 1);	// ﾚﾍﾞﾙ順
		GameView.UpdateButtonAction(CustomGameObject.FindChild(Window, "Sorts/Button3"), new GameCore.CallbackAndParam(ActionSort), 4, 1);	// HP順
		GameView.UpdateButtonAction(CustomGameObject.FindChild(Window, "Sorts/Button4"), new GameCore.CallbackAndParam(ActionSort), 5, 1);	// 攻撃力順
		GameView.UpdateButtonAction(CustomGameObject.FindChild(Window, "Sorts/Button5"), new GameCore.CallbackAndParam(ActionSort), 6, 1);	// 防御力順
		GameView.UpdateButtonAction(CustomGameObject.FindChild(Window, "Sorts/Button6"), new GameCore.CallbackAndParam(ActionSort), 7, 1);	// 法防順
		GameView.UpdateButtonAction(CustomGameObject.FindChild(Window, "Sorts/Button7"), new GameCore.CallbackAndParam(ActionSort), 8, 1);	// 敏捷順

		GameView.UpdateButtonAction(CustomGameObject.FindChild(Window, "Sorts/Button8"), new GameCore.CallbackAndParam(ActionSort), 1, 1);	// 新着順

		GameView.UpdateButtonAction(CustomGameObject.FindChild(Window, "Sorts/Button9"), new GameCore.CallbackAndParam(ActionSort), 10, 1);	// ｼﾞｮﾌﾞ

		GameView.UpdateButtonAction(CustomGameObject.FindChild(Window, "Sorts/Button10"), new GameCore.CallbackAndParam(ActionSort), 11, 1);	// ｸｴｽﾄ

		GameView.UpdateButtonAction(CustomGameObject.FindChild(Window, "Sorts/Button11"), new GameCore.CallbackAndParam(ActionSort), 9, 1);	// ﾚｱﾘﾃ(昇順)

		GameView.UpdateButtonAction(CustomGameObject.FindChild(Window, "Sorts/Button12"), new GameCore.CallbackAndParam(ActionSort), 0, 1);	// ﾚｱﾘﾃ(文字)
	}

	/// <summary>
	/// 画面更新
	/// </summary>
	public void UpdateUI()
	{
		// common_btn_04 marks the active sort and common_btn_01 marks the rest. Since the codes 0
		// to 11 are each used once, exactly one button lights up for any code in that range, and
		// none lights up for a code outside it.
		GameView.UpdateAllSprite(CustomGameObject.FindChild(Window, "Sorts/Button1"), UserModel.myUser.sortForUnit == 2 ? "common_btn_04" : "common_btn_01");	// ﾚｱﾘﾃ

		GameView.UpdateAllSprite(CustomGameObject.FindChild(Window, "Sorts/Button2"), UserModel.myUser.sortForUnit == 3 ? "common_btn_04" : "common_btn_01");	// ﾚﾍﾞﾙ順
		GameView.UpdateAllSprite(CustomGameObject.FindChild(Window, "Sorts/Button3"), UserModel.myUser.sortForUnit == 4 ? "common_btn_04" : "common_btn_01");	// HP順
		GameView.UpdateAllSprite(CustomGameObject.FindChild(Window, "Sorts/Button4"), UserModel.myUser.sortForUnit == 5 ? "common_btn_04" : "common_btn_01");	// 攻撃力順
		GameView.UpdateAllSprite(CustomGameObject.FindChild(Window, "Sorts/Button5"), UserModel.myUser.sortForUnit == 6 ? "common_btn_04" : "common_btn_01");	// 防御力順
		GameView.UpdateAllSprite(CustomGameObject.FindChild(Window, "Sorts/Button6"), UserModel.myUser.sortForUnit == 7 ? "common_btn_04" : "common_btn_01");	// 法防順
		GameView.UpdateAllSprite(CustomGameObject.FindChild(Window, "Sorts/Button7"), UserModel.myUser.sortForUnit == 8 ? "common_btn_04" : "common_btn_01");	// 敏捷順

		GameView.UpdateAllSprite(CustomGameObject.FindChild(Window, "Sorts/Button8"), UserModel.myUser.sortForUnit == 1 ? "common_btn_04" : "common_btn_01");	// 新着順

		GameView.UpdateAllSprite(CustomGameObject.FindChild(Window, "Sorts/Button9"), UserModel.myUser.sortForUnit == 10 ? "common_btn_04" : "common_btn_01");	// ｼﾞｮﾌﾞ

		GameView.UpdateAllSprite(CustomGameObject.FindChild(Window, "Sorts/Button10"), UserModel.myUser.sortForUnit == 11 ? "common_btn_04" : "common_btn_01");	// ｸｴｽﾄ

		GameView.UpdateAllSprite(CustomGameObject.FindChild(Window, "Sorts/Button11"), UserModel.myUser.sortForUnit == 9 ? "common_btn_04" : "common_btn_01");	// ﾚｱﾘﾃ(昇順)

		GameView.UpdateAllSprite(CustomGameObject.FindChild(Window, "Sorts/Button12"), UserModel.myUser.sortForUnit == 0 ? "common_btn_04" : "common_btn_01");	// ﾚｱﾘﾃ(文字)
	}

	public void ActionSort(object param)
	{
		// The code is stored on the user model before the callback check, so it persists even when
		// no re-sort runs. A non-numeric param makes int.Parse throw.
		UserModel.myUser.sortForUnit = int.Parse(param.ToString());

		if (callback != null)
		{
			// The coroutine runs on this window's component, not on GameCore.
			StartCoroutine(ExecuteSort());
		}
	}

	IEnumerator ExecuteSort()
	{
		// Clicks stay disabled until the end of ExecuteSort, so a second sort cannot start while
		// one is running.
		GameCore.instance.ActiveClick(false);
		yield return null;

		GameCore.instance.ActiveNowLoad(true, "並替中です...");
		// Several frames pass after the loading display is turned on, before the callback's work
		// begins.
		yield return null;
		yield return null;
		yield return null;
		yield return null;

		// Execution waits here until the caller's sort coroutine finishes.
		yield return StartCoroutine(callback());

		// The loading display is turned off and the highlight refreshed. After one more frame,
		// clicks are re-enabled.
		GameCore.instance.ActiveNowLoad(false, "通信中...");
		UpdateUI();
		yield return null;

		GameCore.instance.ActiveClick(true);
	}

	/// <summary>
	/// ウィンドウ閉じる
	/// </summary>
	public override void ActionNG()
	{
		// Closing destroys the window directly instead of calling the base ActionNG.
		Destroy(this.gameObject);
	}
}

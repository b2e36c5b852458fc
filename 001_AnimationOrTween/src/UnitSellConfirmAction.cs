/*
 * Confirmation window for selling the units whose ids are in GameValue.selectList. Create calls
 * UpdateUI before Init, so isAllSell is set before the window is set up. When the selection covers
 * every owned unit, the window switches to single-button mode and explains that the sale is
 * blocked. Otherwise, the text warns when any selected unit has rare 3 or higher. OK runs
 * UnitSellController.Execute and destroys the window.
 */
using UnityEngine;

public class UnitSellConfirmAction : CommonWindowAction
{
	bool isAllSell;

	/// <summary>
	/// 呼び出し
	/// </summary>
	public static GameObject Create(int depth)
	{
		GameObject obj = GameView.CreatePanel("Window/Warning", GameCore.instance.Main, depth);
		UnitSellConfirmAction sell = CustomGameObject.AddComponentSafe<UnitSellConfirmAction>(obj);
		sell.MainPanel.GetComponent<UIPanel>().depth = depth + 1;

		sell.UpdateUI();
		sell.Init();
		sell.PlayWindow();

		return obj;
	}

	/* =================================================================================== */

	/// <summary>
	/// ウィンドウ名
	/// </summary>
	override protected string title { get { return "確認"; } }

	/// <summary>
	/// ウィンドウ詳細
	/// </summary>
	override protected string detail {
		get {
			if (isAllSell)
			{
				return "所持ユニット数が [FFFF00]0[-] になるので\n売ることが出来ません";
			}

			// The scan stops at the first match. For example, selected rares 1, 3 and 2 trigger
			// the warning after the second unit.
			bool isRare = false;
			foreach (int userUnitId in GameValue.selectList)
			{
				UserUnitModel userUnit = UserUnitModel.Find((x) => x.id == userUnitId);

				if (userUnit.rare >= 3)
				{
					isRare = true;
					break;
				}
			}
			if(isRare)
			{
				return "売却します。\nよろしいでしょうか？\n\n[FF0000]B以上のユニットが含まれています！[-]";
			}
			else
			{
				return "売却します。\nよろしいでしょうか？";
			}
		}
	}

	override protected string buttonTextOK { get { return "売却する"; } }
	override protected string buttonTextNG { get { return "閉じる"; } }

	/// <summary>
	/// 画面更新
	/// </summary>
	public void UpdateUI()
	{
		// 全ユニット売却チェック
		int unitCount = UserModel.myUser.nowUnitCount;
		int selectCount = GameValue.selectList.Count;

		// Example: 10 units owned and 10 selected sets isAllSell, which blocks selling the last
		// unit.
		if (unitCount <= selectCount)
		{
			isAllSell = true;
		}

		if (isAllSell == true)
		{
			SingleMode();
		}
	}

	/// <summary>
	/// 売却
	/// </summary>
	public override void ActionOK()
	{
		// 売却実行
		GameCore.instance.StartCoroutine(GameCore.instance.LoadC<UnitSellController>().Execute());

		// ウィンドウ閉じる
		Destroy(this.gameObject);
	}

	/// <summary>
	/// 終了
	/// </summary>
	public override void ActionNG()
	{
		base.ActionNG();
	}
}

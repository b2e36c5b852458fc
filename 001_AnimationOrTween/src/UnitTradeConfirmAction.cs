/*
 * Confirmation window for trading arena medals for a unit. Create calls Init(trade) to store the
 * trade and its unit, then UpdateUI to place a unit doll and list the job's skills, then
 * PlayWindow. OK starts ArenaController.TradeExecute(trade, 1) and destroys the window. Cancel is
 * not overridden, so it keeps the base behavior.
 */
using UnityEngine;
using System.Collections.Generic;

public class UnitTradeConfirmAction : CommonWindowAction
{	
	MasterUnitModel unit;
	MasterArenaTradeMedalModel trade;

	/// <summary>
	/// 呼び出し
	/// </summary>
	public static GameObject Create(GameObject parent, int depth, MasterArenaTradeMedalModel trade)
	{
		GameObject obj = GameView.CreatePanel("Arena/ArenaUnitConfirm", parent, depth);
		obj.AddComponent<UnitTradeConfirmAction>();
		obj.GetComponent<UnitTradeConfirmAction>().MainPanel.GetComponent<UIPanel>().depth = depth + 1;

		obj.GetComponent<UnitTradeConfirmAction>().Init(trade);
		obj.GetComponent<UnitTradeConfirmAction>().UpdateUI();
		obj.GetComponent<UnitTradeConfirmAction>().PlayWindow();

		return obj;
	}

	/* =================================================================================== */

	/// <summary>
	/// ウィンドウ名
	/// </summary>
	override protected string title { get { return "メダル交換確認"; } }

	/// <summary>
	/// ウィンドウ詳細
	/// </summary>
	override protected string detail { get { return unit.name + "を獲得します。\nよろしいでしょうか？"; } }

	/// <summary>
	/// 初期化
	/// </summary>
	public void Init(MasterArenaTradeMedalModel trade)
	{
		this.trade = trade;
		// The unit comes from the trade. detail and UpdateUI both read it, so Init must run before
		// either of them.
		unit = trade.masterUnit;

		Init();
	}

	/// <summary>
	/// 画面更新
	/// </summary>
	public void UpdateUI()
	{
		// ユニットドール生成
		MasterUnitDollAction.Create(Window, unit, 0, 135);

		List<string> skills = new List<string>();
		foreach (MasterSkillModel skill in unit.masterJob.learnSkill)
		{
			skills.Add(skill.name);
		}
		UILabel skillDetail = CustomGameObject.FindChild(Window, "SkillDetail").GetComponent<UILabel>();
		// Skill names are shown one per line; with no skills, the label is empty.
		skillDetail.text = string.Join("\n", skills.ToArray());
	}

	/// <summary>
	/// 決定
	/// </summary>
	public override void ActionOK()
	{
		// トレード実行
		GameCore.instance.StartCoroutine(GameCore.instance.LoadC<ArenaController>().TradeExecute(trade, 1));

		// ウィンドウ閉じる
		Destroy(this.gameObject);
	}
}

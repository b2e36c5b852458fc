/*
 * Confirmation window for a unit drawn from the gacha. Create builds the panel, then calls
 * Init(unit), UpdateUI and PlayWindow in that order, and sets the panel depths and render queues.
 * UpdateUI places a unit doll and lists the unit's job skills. OK settles the draw through
 * GachaController.Decide, and cancel starts another draw with Execute(1, true). Both then destroy
 * the window.
 */
using UnityEngine;
using System.Collections.Generic;

public class UnitGachaConfirmAction : CommonWindowAction
{
	MasterUnitModel unit;

	/// <summary>
	/// 呼び出し
	/// </summary>
	public static GameObject Create(GameObject parent, int depth, MasterUnitModel unit)
	{
		GameObject obj = GameView.CreatePanel("Arena/ArenaUnitConfirm", parent, depth);
		obj.AddComponent<UnitGachaConfirmAction>();
		// The main panel sits one depth above the outer panel so that it draws over it.
		obj.GetComponent<UnitGachaConfirmAction>().MainPanel.GetComponent<UIPanel>().depth = depth + 1;

		obj.GetComponent<UnitGachaConfirmAction>().Init(unit);
		obj.GetComponent<UnitGachaConfirmAction>().UpdateUI();
		obj.GetComponent<UnitGachaConfirmAction>().PlayWindow();

		// Both panels are set to fixed render queues, with the main panel at the higher start so
		// that it renders after the outer panel.
		obj.GetComponent<UnitGachaConfirmAction>().GetComponent<UIPanel>().renderQueue = UIPanel.RenderQueue.StartAt;
		obj.GetComponent<UnitGachaConfirmAction>().GetComponent<UIPanel>().startingRenderQueue = 3095;
		obj.GetComponent<UnitGachaConfirmAction>().MainPanel.GetComponent<UIPanel>().renderQueue = UIPanel.RenderQueue.StartAt;
		obj.GetComponent<UnitGachaConfirmAction>().MainPanel.GetComponent<UIPanel>().startingRenderQueue = 3100;

		return obj;
	}

	/* =================================================================================== */

	/// <summary>
	/// ウィンドウ名
	/// </summary>
	override protected string title { get { return "確定確認"; } }

	/// <summary>
	/// ウィンドウ詳細
	/// </summary>
	override protected string detail { get { return unit.name + "で確定します。\nよろしいでしょうか？"; } }

	/// <summary>
	/// 初期化
	/// </summary>
	public void Init(MasterUnitModel unit)
	{
		// unit must be set before UpdateUI or detail is used, since both read it.
		this.unit = unit;

		Init();
	}

	/// <summary>
	/// 画面更新
	/// </summary>
	public void UpdateUI()
	{
		// ユニットドール生成
		GameObject parent = CustomGameObject.FindChild(Window, "UnitDollPos");
		if (parent == null)
		{
			// The doll falls back to the window root when the prefab has no UnitDollPos child.
			parent = Window;
		}
		GameObject doll = MasterUnitDollAction.Create(parent, unit);

		doll.GetComponent<MasterUnitDollAction>().ShowRank();

		List<string> skills = new List<string>();
		foreach (MasterSkillModel skill in unit.masterJob.learnSkill)
		{
			skills.Add(skill.name);
		}
		UILabel skillDetail = CustomGameObject.FindChild(Window, "SkillDetail").GetComponent<UILabel>();
		// Skill names are shown one per line; a job with no skills gives empty text.
		skillDetail.text = string.Join("\n", skills.ToArray());
	}

	/// <summary>
	/// 決定
	/// </summary>
	public override void ActionOK()
	{
		// ガチャ精算
		GameCore.instance.StartCoroutine(GameCore.instance.LoadC<GachaController>().Decide());

		// ウィンドウ閉じる
		Destroy(this.gameObject);
	}

	/// <summary>
	/// キャンセル
	/// </summary>
	public override void ActionNG()
	{
		// もう一回
		GameCore.instance.StartCoroutine(GameCore.instance.LoadC<GachaController>().Execute(1, true));

		// ウィンドウ閉じる
		Destroy(this.gameObject);
	}
}

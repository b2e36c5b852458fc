/*
 * Shows the win, lose or draw result panel for hi-low. Each factory loads its own prefab, sets
 * isWin for win and draw, then calls UpdateUI from the poker result base. AnimEnd starts false for
 * every instance, and the sprite step is overridden to do nothing.
 */
using UnityEngine;

public class CasinoHiLowResultAction : CasinoPokerResultAction
{
	public CasinoHiLowResultAction()
	{
		AnimEnd = false;
	}

	public static CasinoHiLowResultAction CreateWin(GameObject parent)
	{
		GameObject obj = GameView.CreateUIPanel<CasinoHiLowResultAction>("Casino/CasinoResultHiLowWin", parent);
		CasinoHiLowResultAction action = obj.GetComponent<CasinoHiLowResultAction>();
		action.isWin = true;
		action.UpdateUI();
		return action;
	}

	public static CasinoHiLowResultAction CreateLose(GameObject parent)
	{
		GameObject obj = GameView.CreateUIPanel<CasinoHiLowResultAction>("Casino/CasinoResultHiLowLose", parent);
		// isWin is not set here, so the lose panel keeps the field's default.
		CasinoHiLowResultAction action = obj.GetComponent<CasinoHiLowResultAction>();
		action.UpdateUI();
		return action;
	}

	public static CasinoHiLowResultAction CreateDraw(GameObject parent)
	{
		GameObject obj = GameView.CreateUIPanel<CasinoHiLowResultAction>("Casino/CasinoResultHiLowDraw", parent);
		CasinoHiLowResultAction action = obj.GetComponent<CasinoHiLowResultAction>();
		// The draw panel is set up like a win.
		action.isWin = true; // ドローの見栄えをWINに合わせたい場合これ
		action.UpdateUI();
		return action;
	}

	/// <summary>
	/// Empty, so this class sets no sprite in that base step.
	/// </summary>
	protected override void SetSprite()
	{
	}
}

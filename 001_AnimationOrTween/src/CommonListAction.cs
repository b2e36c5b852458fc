/*
 * Base for list screens made of child panels named BarPanel, ScrollPanel, TitlePanel and
 * FrontPanel, looked up by name on every access. Init stacks the panel depths, binds the title's
 * Center and Back buttons to coroutine callbacks, and collapses the scroll end marker onto the
 * start marker. AddEndY then moves EndPos down as content grows, and SettingScroll resets or sets
 * the drag position.
 */
using UnityEngine;
using System.Collections;

public class CommonListAction : CommonAction {
	public delegate IEnumerator Callback();

	/// <summary>
	/// Left null, the matching title button does nothing when pushed.
	/// </summary>
	protected CommonListAction.Callback callbackBackButton = null;
	protected CommonListAction.Callback callbackCenterButton = null;

	// 開始地点のY軸
	private int startPosY = -1;
	// 終了地点のY軸
	private int endPosY = -1;

	// 上下マージン
	protected int margin = 10;


	// ====================================================

	// Panel
	protected virtual GameObject BarPanel {
		get { return CustomGameObject.FindChild(this.gameObject, "BarPanel"); }
	}
	public override GameObject ScrollPanel {
		get { return CustomGameObject.FindChild(this.gameObject, "ScrollPanel"); }
	}
	public override GameObject TitlePanel {
		get { return CustomGameObject.FindChild(this.gameObject, "TitlePanel"); }
	}
	protected virtual GameObject FrontPanel {
		get { return CustomGameObject.FindChild(this.gameObject, "FrontPanel"); }
	}

	// ====================================================

	// Scroll
	protected override GameObject Objects {
		get { return CustomGameObject.FindChild(ScrollPanel, "Objects"); }
	}
	protected virtual GameObject StartPos {
		get { return CustomGameObject.FindChild(ScrollPanel, "StartPos"); }
	}
	protected virtual GameObject EndPos {
		get { return CustomGameObject.FindChild(ScrollPanel, "EndPos"); }
	}

	// ====================================================

	// Init
	public void Init() {
		SettingDepth(0);
		SettingTitleButton();
		InitScroll();
	}

	/// <summary>
	/// Collapses the list to zero length by putting EndPos at StartPos's height, so endPosY equals
	/// startPosY.
	/// </summary>
	public void InitScroll() {
		startPosY = (int)StartPos.transform.localPosition.y;
		endPosY = startPosY;
		CustomGameObject.SetPositionY(EndPos, endPosY);
	}
	/// <summary>
	/// y is a downward distance: from endPosY 0, AddEndY(100) gives -100 and moves EndPos 100 units
	/// lower.
	/// </summary>
	public void AddEndY(int y) {
		endPosY -= y;
		CustomGameObject.AddPosition(EndPos, 0f, -(float)y, 0f);
	}
	/// <summary>
	/// Puts EndPos at the absolute local position (0, -y, 0), while endPosY is reduced by y as in
	/// AddEndY.
	/// </summary>
	public void SetEndY(int y) {
		endPosY -= y;
		CustomGameObject.SetPosition(EndPos, 0f, (float)-y, 0f);
	}
	/// <summary>
	/// A negative rate (the default) resets the scroll view; otherwise rate is passed as the
	/// vertical drag amount.
	/// </summary>
	public void SettingScroll(float rate = -1f) {
		if (rate < 0) {
			ScrollPanel.GetComponent<UIScrollView>().ResetPosition();
		}
		else {
			ScrollPanel.GetComponent<UIScrollView>().SetDragAmount(0f, rate, true);
		}
	}

	/// <summary>
	/// Bar, scroll and title panels sit 1, 2 and 3 above this panel plus addDepth, so in NGUI the
	/// title draws over the list and the list over the bar. For example, depth 10 gives 11, 12 and
	/// 13.
	/// </summary>
	public void SettingDepth(int addDepth = 0) {
		UIPanel thisPanel = this.gameObject.GetComponent<UIPanel>();
		BarPanel.GetComponent<UIPanel>().depth = thisPanel.depth + 1 + addDepth;
		ScrollPanel.GetComponent<UIPanel>().depth = thisPanel.depth + 2 + addDepth;
		TitlePanel.GetComponent<UIPanel>().depth = thisPanel.depth + 3 + addDepth;
	}
	public void SettingTitle(string text) {
		CustomGameObject.FindChild(TitlePanel, "Center/Text").GetComponent<UILabel>().text = text;
	}
	public void SettingTitleButton() {
		GameView.UpdateButtonAction(CustomGameObject.FindChild(TitlePanel, "Center"), PushCenterButton);
		GameView.UpdateButtonAction(CustomGameObject.FindChild(TitlePanel, "Back"), PushBackButton);
	}
	public void PushBackButton() {
		if (callbackBackButton != null) {
			GameCore.instance.StartCoroutine(callbackBackButton());
		}
	}
	public void PushCenterButton() {
		if (callbackCenterButton != null) {
			GameCore.instance.StartCoroutine(callbackCenterButton());
		}
	}
}

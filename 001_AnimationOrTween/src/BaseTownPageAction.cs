/*
 * Paged item screen with a multi-item selection. Init wires the Left and Right arrows to
 * ActionPage with -1 and +1, then calls ActionPage(0) to clamp the page and draw the counters.
 * Flicks detected in Update also go through ActionPage. ActionPage clamps nowPage into 1..maxPage,
 * refreshes the page, selection and sell-total labels, and shows each arrow only where a
 * neighbouring page exists. It ends by calling UpdateList for subclasses. Page size is colCount
 * times rowCount, and rowCount depends on screen height and IsBottomDetail.
 */
using UnityEngine;
using System.Collections.Generic;

/**
 * アイテムページクラス
 */
public class BaseTownPageAction : CommonUIAction {

	/// <summary>
	/// Bottom
	/// </summary>
	protected GameObject BottomPanel {
		get {
			return CustomGameObject.FindChild(BottomAnchor, "BottomPanel");
		}
	}

	/// <summary>
	/// Window
	/// </summary>
	protected GameObject Window {
		get {
			return CustomGameObject.FindChild(BottomPanel, "Window");
		}
	}

	/// <summary>
	/// Button
	/// </summary>
	protected GameObject Buttons {
		get {
			return CustomGameObject.FindChild(Window, "Buttons");
		}
	}

	protected GameObject RightObj {
		get	{
			return CustomGameObject.FindChild(BottomPanel, "Window/Right");
		}
	}
	
	protected GameObject LeftObj {
		get	{
			return CustomGameObject.FindChild(BottomPanel, "Window/Left");
		}
	}

	protected GameObject SellButtonObj {
		get {
			return CustomGameObject.FindChild(BottomPanel, "Right");
		}
	}

	protected GameObject Window2Obj {
		get {
			return CustomGameObject.FindChild(BottomPanel, "Window2");
		}
	}

	public List<UserItemModel> selects = new List<UserItemModel>();
	protected int maxSelect = 30;

	/// <summary>
	/// Joins the ids of the selected items with commas: ids 5 and 12 give "5,12", and an empty
	/// selection gives an empty string.
	/// </summary>
	public string selectString {
		get {
			List<string> needStrings = new List<string>();
			foreach (UserItemModel userItem in selects) {
				needStrings.Add(userItem.id.ToString());
			}
			return string.Join(",", needStrings.ToArray());
		}
	}

	public int totalSell {
		get {
			int totalSell = 0;
			foreach (UserItemModel userItem in selects) {
				// Each item adds half its master sell price, rounded down by integer division
				// before multiplying by count. For example, sell 25 and count 3 give 12 * 3 = 36.
				totalSell += (userItem.masterItem.sell / 2) * userItem.count;
			}
			return totalSell;
		}
	}

	/// <summary>
	/// 現在のページ
	/// </summary>
	protected int nowPage = 1;
	/// <summary>
	/// 最大ページ
	/// </summary>
	protected int maxPage {
		get {
			return GameValue.CalMaxPageCount(Items.Count, colCount * rowCount);
		}
	}
	protected int colCount {
		get {
			return 2;
		}
	}
	protected int rowCount {
		get {
			int arigin = GameValue.gameHeight - GameValue.baseGameHeight;
			if (arigin <= 0) {
				arigin = 1;
			}
			// Each full 170 units of height above the base adds one row. An excess of 340 gives 6
			// + 2 = 8 rows, or 7 when IsBottomDetail is true. When the screen is no taller than
			// the base, arigin becomes 1, 1 / 170 is 0, and the count stays at 6.
			int count = 6 + (arigin / 170);
			if (IsBottomDetail) {
				count--;
			}
			return count;
		}
	}

	protected virtual List<UserItemModel> Items {
		get {
			return UserItemModel.GetHaves();
		}
	}

	public virtual void Init () {
		SetDepth();
		UpdateBackGround();
		GameView.UpdateButtonAction(LeftObj, ActionPage, -1, CommonUIAction.ClickState.ClickRelease);
		GameView.UpdateButtonAction(RightObj, ActionPage, 1, CommonUIAction.ClickState.ClickRelease);
		ActionPage(0);
	}

	public override void Update () {
		FlickAction ();
	}

	protected virtual void FlickAction () {
		// Flicks are ignored while GetMainChildCount reports two or more, and while a press is
		// still held.
		if (GameCore.instance.GetMainChildCount() >= 2) {
			return;
		}
		if (SingletonMonoBehaviour<ClickManager>.Instance.isPress) {
			return;
		} else {
			if (SingletonMonoBehaviour<ClickManager>.Instance.isHeightArea(0.3f, false)
			    && SingletonMonoBehaviour<ClickManager>.Instance.isHeightArea(0.1f, true)) {
				// A rightward flick goes back one page and a leftward flick goes forward. Both
				// count only inside the height band tested just above.
				if (SingletonMonoBehaviour<ClickManager>.Instance.isFlickForRight) {
					ActionPage(-1);
				} else if (SingletonMonoBehaviour<ClickManager>.Instance.isFlickForLeft) {
					ActionPage(1);
				} else if (SingletonMonoBehaviour<ClickManager>.Instance.isRelease) {
				}
			}
		}
	}

	// ページのアクションを更新
	public void ActionPage (object param) {
		int direction = (int)param;
		// A direction of 0 only redraws the current page. After the addition the page is clamped,
		// so pressing back on page 1 leaves it at 1.
		nowPage += direction;
		if (nowPage < 1) {
			nowPage = 1;
		} else if (nowPage >= maxPage) {
			nowPage = maxPage;
		}
		CustomGameObject.FindChild(BottomPanel, "Window/Count").GetComponent<UILabel>().text = nowPage + " / " + maxPage;
		CustomGameObject.FindChild(BottomPanel, "Window2/Count").GetComponent<UILabel>().text = selects.Count + "/" + maxSelect;
		CustomGameObject.FindChild(BottomPanel, "Window2/Count2").GetComponent<UILabel>().text = totalSell + string.Empty;
		RightObj.SetActive(nowPage < maxPage);
		LeftObj.SetActive(nowPage > 1);
		UpdateList();
	}

	/// <summary>
	/// 深度を設定
	/// </summary>
	protected void SetDepth () {
	}

	/// <summary>
	/// UIを更新
	/// </summary>
	public void UpdateUI () {
		UpdateList();
	}

	/// <summary>
	/// 背景の更新
	/// </summary>
	public void UpdateBackGround () {
		BgSprite.atlas = GameCore.instance.CreateUIAtlas ("bg_31");
		BgSprite.spriteName = "main";
	}

	public virtual bool IsBottomDetail { get { return false; } }

	public virtual void UpdateList () {
	}

	public override string GetTitleName () {
		return "道具一覧";
	}

	public override string GetBackContollerName () {
		return "Town";
	}
	public override string GetBackMethodName () {
		return "Top";
	}

	public override int GetFooterType () {
		return 2;
	}
}

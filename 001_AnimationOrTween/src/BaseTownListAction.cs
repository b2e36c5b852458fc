/*
 * Base screen for a town's list page. Init sets the background and hides the bottom panel.
 * UpdateUI refreshes the header and then calls UpdateList, which subclasses override to fill in
 * the rows. The title comes from the currently selected town model, and the back button returns to
 * the "Town" controller's "Top" method.
 */
using UnityEngine;

public class BaseTownListAction : CommonUIAction {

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

	private UILabel _noneLabel = null;
	protected UILabel NoneLabel {
		get {
			// The "None" label is looked up under TopAnchor once and then cached. The panel
			// getters above search the hierarchy again on every access.
			if (_noneLabel == null) {
				_noneLabel = CustomGameObject.FindComponent<UILabel>(TopAnchor, "None");
			}
			return _noneLabel;
		}
	}

	protected MasterTownModel shop {
		get {
			return MasterTownModel.GetSelectShop();
		}
	}



	public void Init () {
		SetDepth();
		UpdateBackGround();
		BottomPanel.SetActive(false);
	}

	/**
	 * 深度を設定
	 */
	protected void SetDepth () {
	}

	public void UpdateUI () {
		UpdateHeader();
		UpdateList();
	}


	/**
	 * 背景の更新
	 */
	protected void UpdateBackGround () {
		BgSprite.atlas = GameCore.instance.CreateUIAtlas ("bg_31");
		BgSprite.spriteName = "main";
	}

	protected virtual void UpdateList () { }

	/**
	 * タイトルの取得
	 */
	public override string GetTitleName () {
		return shop.name;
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

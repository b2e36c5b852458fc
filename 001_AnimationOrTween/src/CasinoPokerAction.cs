/*
 * Drives the poker screen. Create builds the panel and UpdateUI resets the shared poker model,
 * fills the chip and payout labels, posts the opening message and hands this object to the start,
 * serve and double-up sub-panels, leaving only the start panel visible. The remaining methods are
 * thin pass-throughs that another flow calls to start serve-panel animations and then poll the
 * matching Is... flag until it turns false. Other helpers choose and create the win or lose result
 * panel, toggle the sub-panels and queue messages.
 */
using UnityEngine;

public class CasinoPokerAction : CommonUIAction {
	
	// 画面状態.
	[SerializeField]
	private CasinoPokerStartAction startAction;
	[SerializeField]
	private CasinoPokerServeAction serveAction;
	[SerializeField]
	private CasinoPokerDoubleupAction doubleupAction;
	
	// テキストラベル.
	[SerializeField]
	private UILabel chipLabel;
	[SerializeField]
	private UILabel chipBetLabel;
	
	// メッセージ用.
	[SerializeField]
	private CasinoMessageAction meesageAction;
	
	public bool netError;
	
	// 作成.
	public static GameObject Create(GameObject parent) {
		GameObject obj = GameView.CreateUIPanel<CasinoPokerAction>("Casino/CasinoPoker", parent);
		CasinoPokerAction action = obj.GetComponent<CasinoPokerAction>();
		action.UpdateUI();
		return obj;
	}
	
	// UI更新.
	private void UpdateUI() {
		// データクリア.
		UserModel.myUser.pokerModel = new CasinoPokerModel();
		
		// チップUI更新.
		UpdateChipUI();
		
		// ポーカー手UI更新.
		UpdatePokerHandUI();
		
		// テキスト更新.
		SetMessage("賭けるチップ数を選んでください");
		
		// Each sub-panel gets UpdateUI before SetActive, so its buttons are wired even while it
		// starts hidden.
		if (startAction != null) {
			startAction.UpdateUI(this);
			startAction.SetActive(true);
		}
		
		if (serveAction != null) {
			serveAction.UpdateUI(this);
			serveAction.SetActive(false);
		}
		
		if (doubleupAction != null) {
			doubleupAction.UpdateUI(this);
			doubleupAction.SetActive(false);
		}
		
		// DEBUG用.
		GameObject testObj = CustomGameObject.FindChild(MainPanel, "CardServeOut/TestBtn");
		if (testObj != null) testObj.SetActive(false);
	}
	
	// チップUI更新.
	public void UpdateChipUI() {
		// カジノチップ.
		if (this.chipLabel != null) {
			this.chipLabel.text = UserModel.myUser.casinoChip.ToString();
		}
		
		// 賭けチップ数.
		if (this.chipBetLabel != null) {
			this.chipBetLabel.text = UserModel.myUser.casinoBet.ToString();
		}
	}
	
	// ポーカー手UI更新.
	public void UpdatePokerHandUI()
	{
		// 背景画像
		GameObject bgObj = CustomGameObject.FindChild(this.MainPanel, "PokerHandImg");
		if (bgObj == null) return;
		
		UILabel label;
		// Each payout label path is paired in order with FindPokerNumber 1 through 9; a label that
		// isn't found is skipped.
		label = CustomGameObject.FindComponent<UILabel>(bgObj, "100/Num");
		if (label != null) label.text = MasterCasinoRole.FindPokerNumber(1).ValueName(1);
		label = CustomGameObject.FindComponent<UILabel>(bgObj, "50/Num");
		if (label != null) label.text = MasterCasinoRole.FindPokerNumber(2).ValueName(1);
		label = CustomGameObject.FindComponent<UILabel>(bgObj, "20/Num");
		if (label != null) label.text = MasterCasinoRole.FindPokerNumber(3).ValueName(1);
		label = CustomGameObject.FindComponent<UILabel>(bgObj, "15/Num");
		if (label != null) label.text = MasterCasinoRole.FindPokerNumber(4).ValueName(1);
		label = CustomGameObject.FindComponent<UILabel>(bgObj, "5/Num");
		if (label != null) label.text = MasterCasinoRole.FindPokerNumber(5).ValueName(1);
		label = CustomGameObject.FindComponent<UILabel>(bgObj, "4/Num");
		if (label != null) label.text = MasterCasinoRole.FindPokerNumber(6).ValueName(1);
		label = CustomGameObject.FindComponent<UILabel>(bgObj, "3/Num");
		if (label != null) label.text = MasterCasinoRole.FindPokerNumber(7).ValueName(1);
		label = CustomGameObject.FindComponent<UILabel>(bgObj, "1Three/Num");
		if (label != null) label.text = MasterCasinoRole.FindPokerNumber(8).ValueName(1);
		label = CustomGameObject.FindComponent<UILabel>(bgObj, "1Two/Num");
		if (label != null) label.text = MasterCasinoRole.FindPokerNumber(9).ValueName(1);
	}
	
	// 役ならカード交換待機.
	public void ChangeCardPrev() {
		this.startAction.SetActive(false);
		this.serveAction.SetActive(true);
	}
	
	// 交換した.
	public void PlayChangeCard() {
		// Both the exchange and the first deal call CardsDealAll, which deals only slots whose
		// change flag is set, so one call covers a full deal and a partial replacement.
		this.serveAction.CardsDealAll();
	}
	
	// カードを配る.
	public void PlayCardsDeal() {
		this.serveAction.CardsDealAll();
	}
	
	// カード配る最中.
	public bool IsPlayCardsDeal() {
		// The flag is cleared when the last tween started by CardsDealAll finishes, or immediately
		// when no slot was dealt.
		return this.serveAction.IsPlayCardsDeal;
	}
	
	// カードをOpenする.
	public void PlayCardsOpen() {
		// Card values come from the shared model's list and are indexed by slot.
		this.serveAction.CardsOpenAll(UserModel.myUser.pokerModel.CardList);
	}
	
	// カードOpenする最中.
	public bool IsPlayCardsOpen() {
		return this.serveAction.IsPlayCardsOpen;
	}
	
	// カードOpen終了後の特殊処理.
	public void PlayCardsOpenEndProcess(int type) {
		this.serveAction.OpenAnimEndProcess(type);
	}
	
	// 非選択カードを裏に戻す.
	public void PlayCardsBack() {
		this.serveAction.CardsBackAll();
	}
	
	// カードを裏に戻す最中.
	public bool IsPlayCardsBack() {
		return this.serveAction.IsPlayCardsBack;
	}
	
	// 勝敗演出.
	public CasinoPokerResultAction CreatePokerResult() {
		GameObject parent = MainPanel.FindChild("ResultPos");
		CasinoPokerResultAction result = null;
		// IslosePoker decides which result prefab is loaded under the ResultPos child.
		if (IslosePoker()) {
			result = CasinoPokerResultAction.CreateLose(parent, this);
		} else {
			result = CasinoPokerResultAction.CreateWin(parent, this);
		}
		
		return result;
	}
	
	// 負けかどうか.
	public bool IslosePoker() {
		// Only NotRole and One count as a loss; every other roleNum value gets the win panel.
		if (UserModel.myUser.pokerModel.roleNum == (int)PokerRole.NotRole
			|| UserModel.myUser.pokerModel.roleNum == (int)PokerRole.One)
		{
			return true;
		}
		return false;
	}
	
	// ダブルアップボタン表示切替.
	public void ShowDoubleUp(bool show) {
		if (this.doubleupAction != null) {
			this.doubleupAction.SetActive(show);
		}
	}
	
	// スタートボタン表示切替.
	public void ShowStart(bool show) {
		if (this.startAction != null) {
			this.startAction.SetActive(show);
		}
	}
	
	// サーブ.
	public void ShowServe(bool show) {
		if (this.serveAction != null) {
			this.serveAction.SetActive(show);
		}
	}
	
	// ホールの物を戻す.
	public void CardHoldToNormal() {
		if (this.serveAction != null) {
			this.serveAction.CardHoldToNormal();
		}
	}
	
	// メッセージ更新.
	public void SetMessage(string text) {
		if (this.meesageAction != null) {
			// Messages go through CasinoMessageAction's queue, so quick successive calls are shown
			// one after another instead of overwriting each other.
			this.meesageAction.SetTextLabel(text);
		}
	}
	
	// タイトル.
	public override string GetTitleName()
	{
		return "ポーカー";
	}

	// フッタータイプ.
	public override int GetFooterType() {
		return 0;
	}
}

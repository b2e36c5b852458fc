/*
 * Runs the hi-low double-up screen. UpdateUI shows the current chips and bet from
 * UserModel.myUser, gives itself to the serve view and binds the "try again" and "stop" buttons.
 * The public methods are steps a caller runs during a round: hide the Low/Hi buttons, deal, open
 * the left and right cards, play the result, then take the cards back. IsPlayCardsDeal,
 * IsPlayCardsOpen and IsPlayCardsBack report whether the serve view's tweens are still running.
 * Win, lose and draw are read from UserModel.myUser.hiLowModel. Both next-step buttons hide
 * nextObj and start a CasinoController coroutine with this screen.
 */
using UnityEngine;

public class CasinoHiLowAction : CommonUIAction
{
	/// <summary>
	/// 表示に使う
	/// </summary>
	[SerializeField]
	private UILabel chipLabel;

	/// <summary>
	/// ベット額表示に使う
	/// </summary>
	[SerializeField]
	private UILabel chipBetLabel;

	/// <summary>
	/// 「もう一度！」ボタン
	/// </summary>
	[SerializeField]
	private GameObject buttonTryAgain;

	/// <summary>
	/// 「もうやらない」ボタン
	/// </summary>
	[SerializeField]
	private GameObject buttonStop;

	/// <summary>
	/// NEXTボタンを出す
	/// </summary>
	[SerializeField]
	private GameObject nextObj;

	/// <summary>
	/// カードの動きとかをやる
	/// </summary>
	[SerializeField]
	private CasinoHiLowServeAction serveAction;

	/// <summary>
	/// 台詞関連の動きをやる
	/// </summary>
	[SerializeField]
	private CasinoMessageAction messageAction;

	public static GameObject Create(GameObject parent)
	{
		GameObject obj = GameView.CreateUIPanel<CasinoHiLowAction>("Casino/CasinoHiLow", parent);
		CasinoHiLowAction action = obj.GetComponent<CasinoHiLowAction>();
		action.UpdateUI();
		return obj;
	}

	private void UpdateUI()
	{
		UpdateChipUI();
		if (serveAction != null)
		{
			// The serve view keeps this screen so that its Low and Hi buttons can pass it on to
			// CasinoController.
			serveAction.UpdateUI(this);
		}
		if (buttonTryAgain != null)
		{
			GameView.UpdateButtonAction(buttonTryAgain, ActionNextTryAgain);
		}
		if (buttonStop != null)
		{
			GameView.UpdateButtonAction(buttonStop, ActionNextStop);
		}
	}

	/// <summary>
	/// チップ表示の更新
	/// </summary>
	public void UpdateChipUI()
	{
		if (chipLabel != null)
		{
			// Values are read fresh on each call, so this must be called again after the chip
			// count or bet changes.
			chipLabel.text = UserModel.myUser.casinoChip.ToString();
		}
		if (chipBetLabel != null)
		{
			chipBetLabel.text = UserModel.myUser.casinoBet.ToString();
		}
	}

	/// <summary>
	/// ヘッダのテキストを設定
	/// </summary>
	/// <returns>The title name.</returns>
	public override string GetTitleName()
	{
		return "ハイ＆ロー";
	}

	/// <summary>
	/// フッターの種類を設定する
	/// </summary>
	/// <returns>The footer type.</returns>
	public override int GetFooterType()
	{
		return 0;
	}

	/// <summary>
	/// Lowボタン/Hiボタンの状態設定
	/// </summary>
	public void SetShowButton(bool show)
	{
		if( serveAction!=null ) {
			serveAction.SetShowButton(show);
		}
	}

	/// <summary>
	/// リザルトの表示
	/// </summary>
	public CasinoHiLowResultAction CreateHiLowResult()
	{
		// Results are placed under the "ResultPos" child of the main panel.
		var parent = CustomGameObject.FindChild(MainPanel,"ResultPos");
		CasinoHiLowResultAction action = null;
		// Draw is checked first, then lose, and anything else is a win. In hiLowModel, a bet of 0
		// or less is a lose, and a bet equal to prevBet is a draw.
		if( IsDrawHiLow() ) {
			action = CasinoHiLowResultAction.CreateDraw(parent);
		} else if( IsLoseHiLow() ) {
			action = CasinoHiLowResultAction.CreateLose(parent);
		} else {
			action = CasinoHiLowResultAction.CreateWin(parent);
		}
		return action;
	}

	/// <summary>
	/// 現在の状態が終了状態であることを示す
	/// 負けているか、ダブルアップ回数が上限に達していたらtrue, それ以外はfalse
	/// </summary>
	public bool IsHiLowEnd()
	{
		if( IsLoseHiLow() ) {
			return true;
		} else if( UserModel.myUser.hiLowModel.DoubleUpcount>=MasterDefineModel.GetMaxDoubleUpCount() ) {
			return true;
		}
		return false;
	}

	public bool IsDrawHiLow()
	{
		return UserModel.myUser.hiLowModel.IsDraw;
	}

	public bool IsLoseHiLow()
	{
		return UserModel.myUser.hiLowModel.IsLose;
	}

	/// <summary>
	/// NOWメッセージを書き換える
	/// </summary>
	public void SetMessage(string text)
	{
		if( messageAction!=null ) {
			messageAction.SetTextLabel(text);
		}
	}

	/// <summary>
	/// 処理開始したので見えなくする
	/// </summary>
	public void StartProcess()
	{
		SetShowButton(false);
	}

	/// <summary>
	/// カードを配る演出再生
	/// </summary>
	public void CardsDeal()
	{
		if( serveAction!=null ) {
			serveAction.CardsDealAll();
		}
	}

	public bool IsPlayCardsDeal()
	{
		return serveAction.IsPlayCardsDeal;
	}

	/// <summary>
	/// カードを表示する
	/// </summary>
	public void CardsOpenLeft()
	{
		if( serveAction!=null ) {
			// Card slot 0 of CardList is the left card, and slot 1 is the right card.
			serveAction.CardsOpenLeft(UserModel.myUser.hiLowModel.CardList[0]);
		}
	}
	/// <summary>
	/// カードを表示する
	/// </summary>
	public void CardsOpenRight()
	{
		if( serveAction!=null ) {
			serveAction.CardsOpenRight(UserModel.myUser.hiLowModel.CardList[1]);
		}
	}

	public bool IsPlayCardsOpen()
	{
		return serveAction.IsPlayCardsOpen;
	}

	/// <summary>
	/// Open演出終わり
	/// </summary>
	public void OpenAnimEndProcess(int type)
	{
		// Only type 0 shows the Low and Hi buttons again; any other type leaves them hidden.
		if (type == 0) {
			serveAction.SetShowButton(true);
		}
	}

	/// <summary>
	/// カードを戻す演出再生
	/// </summary>
	public void CardsBack()
	{
		if( serveAction!=null ) {
			serveAction.CardsBackAll();
		}
	}

	public bool IsPlayCardsBack()
	{
		return serveAction.IsPlayCardsBack;
	}

	/// <summary>
	/// リザルト演出終わり
	/// </summary>
	public void ResultEndProcess()
	{
		if( nextObj!=null ) {
			// nextObj holds the "try again" and "stop" choices, shown once the result has played.
			nextObj.SetActive(true);
		}
	}

	private void ActionNextTryAgain()
	{
		if( nextObj!=null ) {
			nextObj.SetActive(false);
		}
		// Hides the choices first so they cannot be pressed twice, then starts a Normal card
		// change.
		GameCore.instance.StartCoroutine(GameCore.instance.LoadC<CasinoController>().CasinoDoubleupCardChange(this,CasinoHiLowCardChangeType.Normal));
	}

	private void ActionNextStop()
	{
		if( nextObj!=null ) {
			nextObj.SetActive(false);
		}
		// Ends the hi-low game through CasinoController with this screen.
		GameCore.instance.StartCoroutine(GameCore.instance.LoadC<CasinoController>().CasinoHiLowEnd(this));
	}
}

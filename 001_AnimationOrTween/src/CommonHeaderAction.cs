/*
 * Fills a screen header from the current user's data and from the screen's CommonUIAction. It sets
 * the title, count, back and sort buttons, currency and level labels, arena BP and co-op pips,
 * unit lock, power and rank, and the AP gauge. Start runs UpdateHeader and UpdateBackButton once,
 * then calls SetApData and SetBpBase every second through SetInterval, but only if their widgets
 * are assigned. Most setters null-check their widget and skip it, so one header can leave out the
 * home, world or AP parts. Back, lock, power and rank widgets are found by child name under Header
 * on first use and cached.
 */
using UnityEngine;
using System;

public class CommonHeaderAction : CommonAction {
	[SerializeField, Header("Common")]
	private UILabel titleLabel = null;
	[SerializeField]
	private GameObject backButton = null;
	[SerializeField]
	private GameObject sortButton = null;

	[SerializeField]
	private UILabel medalLabel = null;
	[SerializeField]
	private UILabel casinoCoin = null;

	[SerializeField, Header("Home")]
	private GameObject playerName = null;
	[SerializeField]
	private UILabel rankValue = null;
	[SerializeField]
	private UILabel coinNum = null;
	[SerializeField]
	private UILabel newCoinNum = null;
	[SerializeField]
	private UILabel ticketNum = null;
	[SerializeField]
	private UILabel goldNum = null;
	[SerializeField]
	private UILabel friendPointLabel = null;
	[SerializeField]
	private GameObject expSlider = null;

	[SerializeField, Header("World")]
	private UILabel countLabel = null;
	[SerializeField]
	private GameObject bpBase = null;

	[SerializeField]
	private GameObject casinoInfoButton = null;

    [SerializeField]
    private GameObject cpBase = null;

	/// <summary>
	/// Not serialized: the lazy properties below fill these from children of Header on first
	/// access.
	/// </summary>
	private GameObject lockObject = null;
	private GameObject power = null;
	private GameObject powerLabel = null;
	private UISprite rankSprite = null;

	[SerializeField]
	private UISprite apSpriteObj = null;
	[SerializeField]
	private UILabel apNumObj = null;
	[SerializeField]
	private UILabel apTimeObj = null;
	[SerializeField]
	private UILabel apStoneNumObj = null;

	private CommonUIAction uiAction = null;

	// =========================================================================

	private int prevAp = -1;
	private int prevMaxAp = -1;

	// =========================================================================

	protected override GameObject Header {
		get { return this.gameObject; }
	}
	private UILabel TitleLabel {
		get { return titleLabel; }
	}
	/// <summary>
	/// Uses the serialized reference if one is assigned, otherwise finds a child named "Back" and
	/// caches it. If no such child exists, the field stays null and the search repeats on each
	/// access.
	/// </summary>
	private GameObject BackButton {
		get {
			if (backButton == null) {
				backButton = CustomGameObject.FindChild(Header, "Back");
			}
			return backButton;
		}
	}
	private GameObject SortButton {
		get { return sortButton; }
	}
	private UILabel CountLabel {
		get { return countLabel; }
	}
	private GameObject BpBase {
		get { return bpBase; }
	}
	private UILabel MedalLabel {
		get { return medalLabel; }
	}


	// Home
	private GameObject PlayerName {
		get { return playerName; }
	}
	private UILabel RankValue {
		get { return rankValue; }
	}
	private UILabel CoinNum {
		get { return coinNum; }
	}
	private UILabel NewCoinNum {
		get { return newCoinNum; }
	}
	private UILabel TicketNum {
		get { return ticketNum; }
	}
	private UILabel GoldNum {
		get { return goldNum; }
	}
	private GameObject LockObject {
		get {
			if (lockObject == null) {
				lockObject = CustomGameObject.FindChild(Header, "Lock");
			}
			return lockObject;
		}
	}
	/// <summary>
	/// Not cached: each access searches under LockObject again.
	/// </summary>
	private GameObject LockSprite {
		get { return CustomGameObject.FindChild(LockObject, "Sprite"); }
	}
	private GameObject Power {
		get {
			if (power == null) {
				power = CustomGameObject.FindChild(Header, "Power");
			}
			return power;
		}
	}
	/// <summary>
	/// Looks up a path, so it needs the "Label" child nested under "Power".
	/// </summary>
	private GameObject PowerLabel {
		get {
			if (powerLabel == null) {
				powerLabel = CustomGameObject.FindChild(Header, "Power/Label");
			}
			return powerLabel;
		}
	}
	private UISprite RankSprite {
		get {
			if (rankSprite == null) {
				rankSprite = CustomGameObject.FindComponent<UISprite>(Header, "RankLabel/Sprite");
			}
			return rankSprite;
		}
	}
	private UILabel FriendPointLabel {
		get { return friendPointLabel; }
	}
    private GameObject CpBase {
        get { return cpBase; }
    }

	private UILabel CasinoCoin {
		get { return casinoCoin; }
	}

	// AP

	private UISprite ApSprite {
		get { return apSpriteObj; }
	}
	private UILabel ApNum {
		get { return apNumObj; }
	}
	private UILabel ApTime {
		get { return apTimeObj; }
	}
	private UILabel ApStoneNum {
		get { return apStoneNumObj; }
	}

	/// <summary>
	/// Must be set before Start for the first UpdateHeader to use it. When it is null the header
	/// behaves as the home header: the back button goes to Home/MainFromNonTitle, and the title,
	/// count, sort and unit detail steps are skipped.
	/// </summary>
	public CommonUIAction UiAction {
		get { return uiAction; }
		set { uiAction = value; }
	}

	void Start () {
		UpdateHeader();
		UpdateBackButton();
		// Only AP and BP get a repeating refresh. Every other value changes only when UpdateHeader
		// is called again.
		if (ApSprite != null) {
			SetInterval(1f, SetApData);
		}
		if (BpBase != null) {
			SetInterval(1f, SetBpBase);
		}
	}
	public override void Update () {
		base.Update();
	}

	/// <summary>
	/// Rebuilds all header content. The block below runs only with a UI action set, while
	/// everything after it reads UserModel.myUser directly.
	/// </summary>
	public override void UpdateHeader() {
		if (UiAction != null) {
			// Title
			SettingTitle(UiAction.GetTitleName());
			// Count
			SetCountLabelText(UiAction.GetCountName());

			// Active true gameObject
			GameObject activeObj = CustomGameObject.FindChild(this.gameObject, UiAction.GetActiveTrueName());
			if (activeObj != null) {
				activeObj.SetActive(true);
			}

			// Sort
			if (SortButton != null) {
				SortButton.gameObject.SetActive(UiAction.IsHeaderSortShow());
				// The sort button is bound to OnSortButton only while shown, and the tap is
				// forwarded to the UI action.
				if (UiAction.IsHeaderSortShow()) {
                    GameView.UpdateButtonAction(SortButton, OnSortButton);
				}
			}
		}


		if (casinoInfoButton != null) {
			GameView.UpdateButtonAction(casinoInfoButton, ActionCasinoInfo);
		}

		// Also refreshed every second by the interval set in Start, so the BP timer text keeps
		// moving between full updates.
		SetBpBase();
        SetCpBase();

		if (MedalLabel != null) {
			MedalLabel.text = UserModel.myUser.arenaMedal + string.Empty;
		}

		// Home
		SetHomeHeader();
		// RankLocketNew 
		SetUnitDetail();

		SetApData();
		SetApStoneNum();

		if (FriendPointLabel != null) {
			FriendPointLabel.text = UserModel.myUser.frinedPoint.ToString();
		}

		SetCasinoCoin();
	}
	/// <summary>
	/// Three cases: with no UI action it goes to home; a UI action's onHeaderBacked callback takes
	/// priority; otherwise it uses the action's controller and method names.
	/// </summary>
	public void UpdateBackButton() {
		if (UiAction == null) {
			// Home
			UpdateBackButton("Home", "MainFromNonTitle");
		}
		else {
			if (UiAction.onHeaderBacked != null) {
				// Action
				if (this.BackButton == null) {
					// With no back button there is nothing to bind, so the callback is ignored.
					return;
				}
				this.BackButton.SetActive(true);
				GameView.UpdateButtonAction(this.BackButton, UiAction.onHeaderBacked);
			}
			else {
				// Controller
				UpdateBackButton(UiAction.GetBackContollerName(), UiAction.GetBackMethodName());
			}
		}
	}

    /// <summary>
    /// Hides the button when either name is null or empty, otherwise shows it and binds a tap to
    /// that method on that controller.
    /// </summary>
    public void UpdateBackButton(string controller, string method) {
		if (BackButton == null) {
			return;
		}
		if (string.IsNullOrEmpty(controller) || string.IsNullOrEmpty(method)) {
            BackButton.SetActive(false);
		}
		else {
            BackButton.SetActive(true);
            GameView.UpdateButtonAction(BackButton, controller, method);
		} 
	}

	private void OnSortButton() {
		if (UiAction != null) {
			UiAction.OnHeaderSortButton();
		}
	}

	public void SetCountLabelText(string text) {
		if (CountLabel != null) {
			CountLabel.text = text;
		}
	}

	/// <summary>
	/// Pip n (1 to 5) is on when nowBp is at least n, so nowBp 3 lights Bp1 to Bp3 and zero or less
	/// lights none. Unity's implicit bool test also treats a destroyed object as absent.
	/// </summary>
	public void SetBpBase() {
		if (BpBase) {
			int nowBp = UserModel.myUser.arenaNowBp;
			CustomGameObject.FindChild(BpBase, "Bp1").GetComponent<UISprite>().spriteName = (nowBp <= 0) ? "header_bp_off" : "header_bp_on";
			CustomGameObject.FindChild(BpBase, "Bp2").GetComponent<UISprite>().spriteName = (nowBp <= 1) ? "header_bp_off" : "header_bp_on";
			CustomGameObject.FindChild(BpBase, "Bp3").GetComponent<UISprite>().spriteName = (nowBp <= 2) ? "header_bp_off" : "header_bp_on";
			CustomGameObject.FindChild(BpBase, "Bp4").GetComponent<UISprite>().spriteName = (nowBp <= 3) ? "header_bp_off" : "header_bp_on";
			CustomGameObject.FindChild(BpBase, "Bp5").GetComponent<UISprite>().spriteName = (nowBp <= 4) ? "header_bp_off" : "header_bp_on";

			int bpMax = 5;

			GameObject plusObject = CustomGameObject.FindChild(BpBase, "BpPlus");
			if (plusObject != null) {
				// Points beyond five show as a surplus label: nowBp 7 shows "+2" and nowBp 5 hides
				// it.
				if (nowBp > bpMax) {
					plusObject.SetActive(true);
					plusObject.GetComponent<UILabel>().text = "+" + (nowBp - bpMax).ToString();
				} else {
					plusObject.SetActive(false);
				}
			}
			CustomGameObject.FindComponent<UILabel>(BpBase, "Time").text = UserModel.myUser.arenaDisplayBpTime;
		}
	}

	/// <summary>
	/// Pip n (1 to 5) is off while nowCp &lt; n, on while nowCp &lt;= n + 4, and "over" above that.
	/// For example, nowCp 7 gives Bp1 and Bp2 over and Bp3 to Bp5 on, while 10 or more makes all
	/// five over.
	/// </summary>
	public void SetCpBase() {
		if (CpBase) {
			int nowCp = UserModel.myUser.coopNowCp;

			CustomGameObject.FindChild(CpBase, "Bp1").GetComponent<UISprite>().spriteName = nowCp <= 0 ? "header_bp_off" : nowCp <= 5 ? "header_bp_on" : "header_bp_over";
			CustomGameObject.FindChild(CpBase, "Bp2").GetComponent<UISprite>().spriteName = nowCp <= 1 ? "header_bp_off" : nowCp <= 6 ? "header_bp_on" : "header_bp_over";
			CustomGameObject.FindChild(CpBase, "Bp3").GetComponent<UISprite>().spriteName = nowCp <= 2 ? "header_bp_off" : nowCp <= 7 ? "header_bp_on" : "header_bp_over";
			CustomGameObject.FindChild(CpBase, "Bp4").GetComponent<UISprite>().spriteName = nowCp <= 3 ? "header_bp_off" : nowCp <= 8 ? "header_bp_on" : "header_bp_over";
			CustomGameObject.FindChild(CpBase, "Bp5").GetComponent<UISprite>().spriteName = nowCp <= 4 ? "header_bp_off" : nowCp <= 9 ? "header_bp_on" : "header_bp_over";
		}
	}

	// ====================================================
	// Home
	// ====================================================
	public void SetHomeHeader() {
		if (PlayerName != null) {
			PlayerName.GetComponent<UILabel>().text = UserModel.myUser.displayName;
			GameView.UpdateButtonAction(PlayerName, OnUserInfoName);
		}
		if (RankValue != null) {
			RankValue.text = UserModel.myUser.level.ToString();
		}
		if (CoinNum != null) {
			CoinNum.text = UserModel.myUser.gamePoint.ToString();
		}
		if (NewCoinNum != null) {
			NewCoinNum.text = UserModel.myUser.gameCoin.ToString();
		}
		if (TicketNum != null) {
			TicketNum.text = UserModel.myUser.gameTicket.ToString();
		}
		if (GoldNum != null) {
			GoldNum.text = UserModel.myUser.gameMoney.ToString();
		}
		if (expSlider != null) {
			// The experience slider gets the current exp and needExp as its value and range.
			GameView.UpdateSlider(expSlider, UserModel.myUser.exp, UserModel.myUser.needExp);
		}
	}

	/// <summary>
	/// The coroutine runs on GameCore.instance, so it does not stop if this header's object is
	/// disabled or destroyed.
	/// </summary>
	public void OnUserInfoName() {
		GameCore.instance.StartCoroutine(GameCore.instance.LoadC<UserController>().Info());
	}

	/// <summary>
	/// Acts only when the UI action supplies a unit model. It sets the lock icon from favorite (0
	/// means off), replaces the title with the unit's master name, shows the power count only when
	/// above zero, and sets the rank sprite.
	/// </summary>
	public void SetUnitDetail() {
		if (UiAction == null) {
			return;
		}
		if (UiAction.GetUnitDetailModel() == null) {
			return;
		}
		InterfaceModel unit = UiAction.GetUnitDetailModel() as InterfaceModel;
		if (unit.favorite == 0) {
			GameView.UpdateAllSprite(LockSprite, "unit_rock_off");
		}
		else {
			GameView.UpdateAllSprite(LockSprite, "unit_rock");
		}
		SettingTitle(unit.masterUnit.name);
		Power.SetActive(unit.powerUpCount > 0);
		UILabel powerLabelLabel = PowerLabel.GetComponent<UILabel>();
		if (powerLabelLabel != null) {
			powerLabelLabel.text = unit.powerUpCount.ToString();
		}
		UISprite rankSpriteSprite = RankSprite;
		if (rankSpriteSprite != null) {
			rankSpriteSprite.spriteName = unit.rankSpriteName();
		}
		// Exact type comparison: a plain GameUnitModel hides the lock. Any other type, including
		// subclasses, gets a tap that calls UnitController.Favorite with the unit cast to
		// UserUnitModel.
		if (typeof(GameUnitModel) != unit.GetType()) {
            GameView.UpdateButtonAction(LockObject, () => {
                GameCore.instance.StartCoroutine(GameCore.instance.LoadC<UnitController>().Favorite((UserUnitModel)unit));
            });
		}
		else {
			LockObject.SetActive(false);
		}
	}
    	

	public void SetApData() {
		// AP
		UISprite sprite = ApSprite;
		UILabel apNum = ApNum;
		int ap;
		int maxAp;
		string apNumString;
			
		// Gauge and "ap/max" text, such as "30/120", are redrawn only when either value changed
		// since the last draw. This keeps the once-per-second interval cheap.
		if (sprite != null && apNum != null) {
			ap = UserModel.myUser.nowAp;
			maxAp = UserModel.myUser.maxAp;
			if (ap != prevAp || maxAp != prevMaxAp) {
				prevAp = ap;
				prevMaxAp = maxAp;

				GameView.UpdateSpriteSlider(sprite, ap, maxAp);
				apNumString = string.Format("{0}/{1}", ap, maxAp);
				apNum.text = apNumString;;
			}
		}

		// Time
		UILabel time = ApTime;
		if (time != null) {
			string displayTime = UserModel.myUser.displayApTime;
			time.text = displayTime;
		}
	}

	private void SetApStoneNum() {
		UILabel numLabel = ApStoneNum;
		if (numLabel != null) {
			int actionPointStone = UserItemModel.GetApStoneCount();
			string value = string.Empty;
			// Caps the display: 10000 shows a yellow "9999+", while 9999 shows as is.
			if (actionPointStone > 9999) {
				value = CustomString.ToYellow("9999+");
			}
			else {
				value = actionPointStone.ToString();
			}
			numLabel.text = value;
		}
	}

	private void SetCasinoCoin() {
		if (CasinoCoin != null) {
			CasinoCoin.text = UserModel.myUser.casinoChip.ToString();
		}
	}

	/// <summary>
	/// Runs on GameCore.instance like the other screen-opening taps, so the coroutine outlives this
	/// header.
	/// </summary>
	private void ActionCasinoInfo() {
		GameCore.instance.StartCoroutine(GameCore.instance.LoadC<CasinoController>().Infomation());
	}
	
}

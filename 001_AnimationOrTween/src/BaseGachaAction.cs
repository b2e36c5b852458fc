/// <summary>
/// Shared click handling for gacha buttons. Each Action method takes the clicked InfoGachaModel as
/// its parameter and stores its id in GameValue.selectInfoGachaId before any check.
/// IsCheckGachaOver then either starts a capacity warning or lets the GachaController confirm
/// coroutine start. Subclasses set the protected infoGacha field, and infoGachaUi reads from it,
/// returning null while it is unset.
/// </summary>
public class BaseGachaAction : CommonObjectAction {
	protected InfoGachaModel infoGacha;

	protected InfoGachaUiModel infoGachaUi {
		get {
			if (infoGacha == null) {
				return null;
			}
			return infoGacha.infoGachaUi;
		}
	}

	public override void Update() {
	}

	/// <summary>
	/// giftType 1 checks item space and any other value checks unit space. True means a warning
	/// coroutine has started and the caller must not proceed.
	/// </summary>
	protected bool IsCheckGachaOver(int giftType, int num) {
		if (giftType == 1) {
			if (UserModel.myUser.isCheckOverItem (num)) {
				GameCore.instance.StartCoroutine (GameCore.instance.LoadC<UnitController> ().WarningItemCount ());
				return true;
			}
		} else {
			if (UserModel.myUser.isCheckOverUnit (num)) {
				GameCore.instance.StartCoroutine (GameCore.instance.LoadC<UnitController> ().WarningCount ());
				return true;
			}
		}
		return false;
	}

	public void ActionSingle(object param) {
		// The local hides the field, so the clicked model is used rather than the one stored on
		// the button.
		InfoGachaModel infoGacha = param as InfoGachaModel;
		GameValue.selectInfoGachaId = infoGacha.id;
		if (!IsCheckGachaOver(infoGacha.giftType, 1)) {
			GameCore.instance.StartCoroutine(GameCore.instance.LoadC<GachaController>().ConfirmSingle());
		}
	}

	public void ActionMulti(object param) {
		InfoGachaModel infoGacha = param as InfoGachaModel;
		GameValue.selectInfoGachaId = infoGacha.id;
		// A ten-pull needs room for ten results plus the model's extra count. For example,
		// multiAddCount 1 checks space for 11.
		int multiMinus = infoGacha.multiAddCount + 10;
		if (!IsCheckGachaOver(infoGacha.giftType, multiMinus)) {
			GameCore.instance.StartCoroutine(GameCore.instance.LoadC<GachaController>().ConfirmMulti());
		}
	}

	public void ActionChild(object param) {
		InfoGachaModel infoGacha = param as InfoGachaModel;
		GameValue.selectInfoGachaId = infoGacha.id;
		if (!IsCheckGachaOver(infoGacha.giftType, 1)) {
			GameCore.instance.StartCoroutine(GameCore.instance.LoadC<GachaController>().ConfirmSingle());
		}
	}

}

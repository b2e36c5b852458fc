/*
 * Builds a compact gacha row from the Gacha/ButtonGacha2 prefab for a gacha paid with an item. The
 * row shows a title, a detail, the player's owned count of that item, single and ten-pull costs,
 * and the item's image, plus single, ten-pull and lineup buttons. Generate calls Setting, which
 * stores the model and row index, and then UpdateUI, which reads both. The class derives from
 * CommonObjectAction directly and carries its own infoGachaUi lookup and click handlers.
 */
using UnityEngine;

public class GachaButtonAction2 : CommonObjectAction {
	private InfoGachaModel infoGacha;

	public static GameObject Generate(GameObject parent, InfoGachaModel infoGacha, int line) {
		GameObject go = GameView.CreateParts("Gacha/ButtonGacha2", parent);
		go.AddComponent<GachaButtonAction2>();
		go.GetComponent<GachaButtonAction2>().Setting(infoGacha, line);
		go.GetComponent<GachaButtonAction2>().UpdateUI();
		return go;
	}

	/// <summary>
	/// Empty override, so the base Update does not run for this row.
	/// </summary>
	public override void Update() {
	}

	private InfoGachaUiModel infoGachaUi {
		get {
			if (infoGacha == null) {
				return null;
			}
			return infoGacha.infoGachaUi;
		}
	}

	public void Setting(InfoGachaModel infoGacha, int line) {
		this.infoGacha = infoGacha;
		this.line = line;
	}

	public override int startPos {
		get {
			return 190;
		}
	}

	public void UpdateUI() {
		CustomGameObject.SetPositionY(gameObject, startPos - line * (height + 10));
		//タイトル
		CustomGameObject.FindChild(gameObject, "Title").GetComponent<UILabel>().text = infoGachaUi.title;
		//説明文
		CustomGameObject.FindChild(gameObject, "Detail").GetComponent<UILabel>().text = infoGachaUi.detail;
		//消費アイテム名
		CustomGameObject.FindChild(gameObject, "Have").GetComponent<UILabel>().text = UserItemModel.GetItemsCount(infoGacha.itemId).ToString() + infoGacha.GetIconCountName();


		// Button1's consume icon is hidden, so its cost shows as text only.
		CustomGameObject.FindChild(gameObject, "Button1/Consume/Icon").SetActive(false);
		CustomGameObject.FindChild(gameObject, "Button1/Consume/Icon").SetActive(false);
		//消費アイテム数量
		CustomGameObject.FindChild(gameObject, "Button1/Consume/Num").GetComponent<UILabel>().text = infoGacha.consume.ToString() + infoGacha.GetIconCountName();
		if (!infoGacha.checkConsume || !infoGacha.checkCount) {
			GameView.UpdateAllColor (CustomGameObject.FindChild (gameObject, "Button1"), Color.gray, false);
		}

		//マルチボタン表示フラグ
		CustomGameObject.FindChild(gameObject, "Button2").SetActive(infoGachaUi.showMultiBtn);
		//消費アイテム数量
		CustomGameObject.FindChild(gameObject, "Button2/Consume/Num").GetComponent<UILabel>().text = (infoGacha.consume * 10).ToString() + infoGacha.GetIconCountName();
		if (!infoGacha.checkMultiConsume || !infoGacha.checkMultiCount) {
			GameView.UpdateAllColor (CustomGameObject.FindChild (gameObject, "Button2"), Color.gray, false);
		}

		// itemId must match a master item, because item is used without a null check.
		MasterItemModel item = MasterItemModel.Find(x => x.id == infoGacha.itemId);
		MasterItemModel.ChangeSprite(CustomGameObject.FindChild(gameObject, "Sprite").GetComponent<UISprite>(), item.imageId);

		GameView.UpdateButtonAction(CustomGameObject.FindChild(gameObject, "Button1"), new GameCore.CallbackAndParam(ActionSingle), infoGacha, 1);
		GameView.UpdateButtonAction(CustomGameObject.FindChild(gameObject, "Button2"), new GameCore.CallbackAndParam(ActionMulti), infoGacha, 1);
		GameView.UpdateButtonAction(CustomGameObject.FindChild(gameObject, "Button3"),
            () => WebViewWindowAction.Create(GameCore.instance.Main, "ガチャ詳細", string.Empty, string.Format(MasterDefineModel.GetValueToString("GACHA_DETAIL_URL"), infoGacha.id.ToString()), 30000),
			1
        );

        // Visibility is applied last, from the UI model flags, after wiring and greying. Hidden
        // buttons therefore keep their handlers.
        CustomGameObject.FindChild(gameObject, "Button1").SetActive(infoGachaUi.showSingleBtn);
        CustomGameObject.FindChild(gameObject, "Button2").SetActive(infoGachaUi.showMultiBtn);
        CustomGameObject.FindChild(gameObject, "Button3").SetActive(infoGachaUi.showLineup);
	}

	/// <summary>
	/// Unlike the base-class handlers, these check unit capacity only, whatever the gift type.
	/// </summary>
	public void ActionSingle(object param) {
		InfoGachaModel infoGacha = param as InfoGachaModel;
		GameValue.selectInfoGachaId = infoGacha.id;
		if (UserModel.myUser.isCheckOverUnit(1))
		{
			GameCore.instance.StartCoroutine(GameCore.instance.LoadC<UnitController>().WarningCount());
		}
		else
		{
			GameCore.instance.StartCoroutine(GameCore.instance.LoadC<GachaController>().ConfirmSingle());
		}
	}

	public void ActionMulti(object param) {
		InfoGachaModel infoGacha = param as InfoGachaModel;
		GameValue.selectInfoGachaId = infoGacha.id;
		// For example, multiAddCount 2 requires room for 12 units.
		int multiMinus = infoGacha.multiAddCount + 10;
		if (UserModel.myUser.isCheckOverUnit(multiMinus))
		{
			GameCore.instance.StartCoroutine(GameCore.instance.LoadC<UnitController>().WarningCount());
		}
		else
		{
			GameCore.instance.StartCoroutine(GameCore.instance.LoadC<GachaController>().ConfirmMulti());
		}
	}

}

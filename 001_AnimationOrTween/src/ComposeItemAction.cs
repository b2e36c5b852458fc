/*
 * One row button in the town's compose list. Generate instantiates the ComposeItemButton prefab,
 * attaches this component, stores the recipe and row index through Setting, and draws the row with
 * UpdateUI. UpdateUI places the row by its index and fills in name, detail, icon, owned count,
 * rarity and element. It also shows whether CheckCompose passes. Tapping the row starts the town
 * controller's ShopConfirm2 coroutine for this recipe.
 */
using UnityEngine;

/**
 * このクラスはアイテム一覧ページのアイテムのアクションクラスです
 */
public class ComposeItemAction:CommonObjectAction {

	private MasterComposeItemModel goods;

	public ComposeItemAction () {}
	
	/**
	 * アイテムボタンを生成
	 */
	public static GameObject Generate (GameObject parent, MasterComposeItemModel goods, int line) {
		GameObject obj;
		obj = GameView.CreateParts("Town/ComposeItemButton", parent);
		ComposeItemAction bb = CustomGameObject.AddComponentSafe<ComposeItemAction>(obj);
		bb.Setting(goods, line);
		bb.UpdateUI();
		return obj;
	}

	private UISprite ElementSprite{
		get {
			return CustomGameObject.FindComponent<UISprite>(gameObject, "Element");
		}
	}

	public void Setting (MasterComposeItemModel goods, int line) {
		this.goods = goods;
		this.line = line;
	}

	public override int endPos {
		get {
			return base.endPos - 100;
		}
	}

	public override int topHideY {
		get {
			// 行が見えなくなる場所
			return 768;
		}
	}
	
	private int rank {
		get {
			return UserModel.myUser.arenaBattleRank;
		}
	}
	public void UpdateUI () {
		CustomGameObject.SetPositionY(gameObject, startPos - (line * (height + 10)));
		CustomGameObject.FindChild(gameObject, "Name").GetComponent<UILabel>().text = goods.masterItem.name;
		CustomGameObject.FindChild(gameObject, "Detail").GetComponent<UILabel>().text = goods.masterItem.shortDisplayDetail;
		goods.masterItem.ChangeSprite(CustomGameObject.FindChild(gameObject, "Icon").GetComponent<UISprite>());
		CustomGameObject.FindChild(gameObject, "ComposeInfo").GetComponent<UILabel>().text = goods.CheckCompose() ? "[FFFF00]合成可[-]" : "[FF0000]素材不足[-]";
		CustomGameObject.FindChild(gameObject, "Count").GetComponent<UILabel>().text = "(所持数 " + goods.masterItem.haveCount + ")";

		// The Rank sprite shows only for items flagged isShowRare. Rows rebound to another recipe
		// therefore hide any rank left over from earlier content.
		if (goods.masterItem.isShowRare) {
			CustomGameObject.FindComponent<UISprite>(gameObject, "Rank").spriteName = goods.masterItem.rareSpriteName;
			CustomGameObject.FindComponent<UISprite>(gameObject, "Rank").gameObject.SetActive(true);
		} else {
			CustomGameObject.FindComponent<UISprite>(gameObject, "Rank").gameObject.SetActive(false);
		}
		ElementSprite.spriteName = goods.masterItem.ElementSpriteName();
		
		GameView.UpdateButtonAction (gameObject, Action);
	}
	
	/**
	 * アクション
	 */
	public void Action () {
		GameCore.instance.StartCoroutine(GameCore.instance.LoadC<TownController>().ShopConfirm2(goods));
	}

}

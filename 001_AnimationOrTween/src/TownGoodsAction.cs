using System;
using UnityEngine;

public class TownGoodsAction : CommonObjectAction
{
	private MasterTownGoodsModel goods;

	public static GameObject Generate(GameObject parent, MasterTownGoodsModel goods, int line)
	{
		GameObject gameObject = GameView.CreateParts("Town/GoodsButton", parent);
		TownGoodsAction townGoodsAction = CustomGameObject.AddComponentSafe<TownGoodsAction>(gameObject);
		townGoodsAction.Setting(goods, line);
		townGoodsAction.UpdateUI();
		return gameObject;
	}

	private UISprite RankSprite
	{
		get
		{
			return CustomGameObject.FindComponent<UISprite>(base.gameObject, "Rank");
		}
	}

	private UISprite ElementSprite
	{
		get
		{
			return CustomGameObject.FindComponent<UISprite>(base.gameObject, "Element");
		}
	}

	public void Setting(MasterTownGoodsModel goods, int line)
	{
		this.goods = goods;
		this.line = line;
	}

	public override int endPos
	{
		get
		{
			// The scroll end marker sits 100 units lower for each goods row.
			return base.endPos - 100;
		}
	}

	public override int topHideY
	{
		get
		{
			return 768;
		}
	}

	private int rank
	{
		get
		{
			return UserModel.myUser.arenaBattleRank;
		}
	}

	public void UpdateUI()
	{
		// Rows stack downward from startPos with a 10-unit gap. Line 2 sits at startPos - 2 *
		// (height + 10).
		CustomGameObject.SetPositionY(base.gameObject, startPos - line * (height + 10));
		CustomGameObject.FindChild(base.gameObject, "Name").GetComponent<UILabel>().text = goods.masterItem.name;
		CustomGameObject.FindChild(base.gameObject, "Detail").GetComponent<UILabel>().text = goods.masterItem.shortDisplayDetail;
		goods.masterItem.ChangeSprite(CustomGameObject.FindChild(base.gameObject, "Icon").GetComponent<UISprite>());
		// The price turns red through NGUI colour markup when the player's money is below it.
		CustomGameObject.FindChild(base.gameObject, "Gold").GetComponent<UILabel>().text = ((UserModel.myUser.gameMoney >= goods.sell) ? goods.sell.ToString() : ("[FF0000]" + goods.sell + "[-]"));
		CustomGameObject.FindChild(base.gameObject, "Count").GetComponent<UILabel>().text = "(所持数 " + goods.masterItem.haveCount + ")";
		if (goods.masterItem.isShowRare)
		{
			RankSprite.spriteName = goods.masterItem.rareSpriteName;
			RankSprite.gameObject.SetActive(true);
		}
		else
		{
			RankSprite.gameObject.SetActive(false);
		}
		// The element sprite is set on every row, while the rank sprite is shown only for items
		// flagged as rare.
		ElementSprite.spriteName = goods.masterItem.ElementSpriteName();
		GameView.UpdateButtonAction(base.gameObject, Action);
	}

	public void Action()
	{
		GameCore.instance.StartCoroutine(GameCore.instance.LoadC<TownController>().ShopConfirm(goods));
	}
}

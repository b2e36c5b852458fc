/*
 * Shows a purchase window for equipment in which the player picks the party member who gets it.
 * UpdateParty places a doll for each of the four party slots and binds a tap and a long press to
 * each. Both handlers accept a unit only when the player can pay the price and the unit's valid
 * equipment types include the item's type. A tap moves on to TownController.ShopConfirmInfo, while
 * a long press or the OK button calls ShopExecute straight away with the count of 1.
 */
using UnityEngine;

public class ItemBuyConfirmForEquipAction : CommonWindowAction
{
	private MasterTownGoodsModel goods;
	private int count = 1;
	
	public static GameObject Create(int depth, MasterTownGoodsModel goods)
	{
		var window = GameView.CreatePanel("Town/ItemEquipConfirm", GameCore.instance.Main, depth);
		var action = window.AddComponent<ItemBuyConfirmForEquipAction>();
		action.MainPanel.GetComponent<UIPanel>().depth = depth+1;
		action.Init(goods);
		action.UpdateUI();
		action.PlayWindow();
		return window;
	}
	
	MasterTownModel shop { get { return MasterTownModel.GetSelectShop(); } }
	private MasterItemModel masterItem
	{
		get { return goods.masterItem; }
	}
	
	protected override string title
	{
		get { return "購入確認"; }
	}
	
	protected override string detail { get
		{
			if(UserModel.myUser.gameMoney >= goods.sell)
			{
				return "購入しますか？";
			}
			else
			{
				return "[FF0000]ゴールドが足りません！[-]";
			}
		}
	}
	
	protected override string buttonTextNG { get { return "閉じる"; } }

	public void Init(MasterTownGoodsModel goods)
	{
		this.goods = goods;
		if(UserModel.myUser.gameMoney >= goods.sell)
		{
		}
		else
		{
			SingleMode();
		}
		Init();
		// Quantity is reset to 1 here and is not changed anywhere else in this class.
		count = 1;
	}
	
	public void UpdateUI()
	{
		UpdateItemDetail();
		UpdateParty();
	}
	
	private void UpdateItemDetail()
	{
		CustomGameObject.FindChild(Window, "ItemInfo/Name").GetComponent<UILabel>().text = masterItem.name;
		CustomGameObject.FindChild(Window, "ItemInfo/Consume").GetComponent<UILabel>().text = goods.sell + "G";
		masterItem.ChangeSprite(CustomGameObject.FindChild(Window, "ItemInfo/Icon").GetComponent<UISprite>());
		CustomGameObject.FindChild(Window, "ItemInfo/ItemDetail").GetComponent<UILabel>().text = masterItem.detail;
		CustomGameObject.FindChild(Window, "ItemInfo/StDetail/Detail").GetComponent<UILabel>().text = masterItem.longDisplayDetail;
		CustomGameObject.SetPositionX(CustomGameObject.FindChild(Window, "ItemInfo/Icon"), -CustomGameObject.FindChild(Window, "ItemInfo/Icon").GetComponent<UISprite>().width / 2 + -CustomGameObject.FindChild(Window, "ItemInfo/Name").GetComponent<UILabel>().width / 2);
	}
	
	public void UpdateParty()
	{
		// Slots 1 to 4 sit 120 apart starting at x -180, so they land at -180, -60, 60 and 180,
		// all at y -50.
		for(int n = 1; n <= 4; n ++)
		{
			// An empty slot or no selected party gives a null hero and an id of -1. The null hero
			// then becomes the button parameter, which both select handlers reject.
			var hero = UserPartyModel.GetNowSelect() == null ? null : UserPartyModel.GetNowSelect().GetMemeber(n);
			var equipId = hero == null ? -1 : hero.id;
			var dollObj = ItemBuyDollAction.Create(Window, equipId, -180 + 120 * (n-1), -50);
			dollObj.name = "Unit" + n;
			// masterItem is assigned before Reset so that Reset runs with the item already set.
			dollObj.GetComponent<ItemBuyDollAction>().masterItem = goods.masterItem;
			dollObj.GetComponent<ItemBuyDollAction>().Reset();
			var dollAction = dollObj.GetComponent<ItemBuyDollAction>();
			if (dollAction != null)
			{
				GameView.UpdateButtonAction(dollAction.buttonObject, (param) => ActionPartySelect(param), hero);
				GameView.UpdateLongButtonAction(dollAction.buttonObject, (param) => ActionPartySelectLong(param), hero);
			}
		}
	}

	public void ActionPartySelect(object param)
	{
		// When the player cannot pay, a tap does nothing and the window stays open.
		if(UserModel.myUser.gameMoney >= goods.sell)
		{
		}
		else
		{
			return;
		}
		var user = param as UserUnitModel;
		var masterItem = goods == null ? null : goods.masterItem;
		// The unit must list the item's type among its valid equipment types. Otherwise active is
		// false and nothing happens.
		var active = user == null || masterItem == null ? false : user.GetValidEquipItem().FindAll(type => type == masterItem.type).Count > 0;
		if(active)
		{
			// The window is destroyed only after the info screen has been requested.
			GameCore.instance.StartCoroutine(GameCore.instance.LoadC<TownController>().ShopConfirmInfo(goods, user));
			Destroy(gameObject);
		}
	}
	
	public virtual void ActionPartySelectLong(object param)
	{
		if(UserModel.myUser.gameMoney >= goods.sell)
		{
		}
		else
		{
			return;
		}
		var user = param as UserUnitModel;
		var masterItem = goods == null ? null : goods.masterItem;
		var active = user == null || masterItem == null ? false : user.GetValidEquipItem().FindAll(type => type == masterItem.type).Count > 0;
		if(active)
		{
			// The long press skips the info screen and buys straight into the chosen unit.
			GameCore.instance.StartCoroutine(GameCore.instance.LoadC<TownController>().ShopExecute(goods, user, count));
			Destroy(gameObject);
		}
	}
	
	public override void ActionOK()
	{
		// OK buys without a unit, the same as the plain confirm window.
		GameCore.instance.StartCoroutine(GameCore.instance.LoadC<TownController>().ShopExecute(goods, null, count));
		Destroy(gameObject);
	}
}

/*
 * Shows a detail window for an item, built from either an owned item or a master item. It lists
 * name, icon, descriptions, rank, element and a price of half the sell value. The two Create
 * overloads differ only in which Init they call. The private parameterless Init sets the panel
 * depth, title and close button and fills in the details. masterItem prefers a master item given
 * directly and otherwise reads it from the owned item on first use.
 */
using UnityEngine;

public class ItemDetailConfirmAction : CommonWindowAction
{
	private UserItemModel goods;
	private MasterItemModel goodsItem;
	
	public static GameObject Create(int depth, UserItemModel goods)
	{
		var window = GameView.CreatePanel("Town/ItemDetail", GameCore.instance.Main, depth);
		var action = window.AddComponent<ItemDetailConfirmAction>();
		action.MainPanel.GetComponent<UIPanel>().depth = depth+1;
		action.Init(goods);
		action.UpdateUI();
		action.PlayWindow();
		return window;
	}
	
	public static GameObject Create(int depth, MasterItemModel goods)
	{
		var window = GameView.CreatePanel("Town/ItemDetail", GameCore.instance.Main, depth);
		var action = window.AddComponent<ItemDetailConfirmAction>();
		action.MainPanel.GetComponent<UIPanel>().depth = depth+1;
		action.Init(goods);
		action.UpdateUI();
		action.PlayWindow();
		return window;
	}
	
	/// <summary>
	/// With the MasterItemModel overload, goods stays null and goodsItem is already set, so goods
	/// is never read.
	/// </summary>
	private MasterItemModel masterItem
	{
		get 
		{ 
			if(goodsItem == null)
			{
				goodsItem = goods.masterItem;
			}
			return goodsItem;
		}
	}
	
	protected override string title
	{
		get { return "道具詳細"; }
	}
	
	protected GameObject Input { get { return CustomGameObject.FindChild(Window, "Input"); } }
	protected UIInput uiInput { get { return Input.GetComponent<UIInput>(); } }
	
	public void Init(MasterItemModel goods)
	{
		this.goodsItem = goods;
		Init();
	}
	
	public void Init(UserItemModel goods)
	{
		this.goods = goods;
		Init();
	}
	
	/// <summary>
	/// Both overloads call this private Init rather than the base one, and only the close button is
	/// bound here.
	/// </summary>
	private void Init()
	{
		MainPanel.GetComponent<UIPanel>().depth = depth+1;
		CustomGameObject.FindChild(Window, "Title").GetComponent<UILabel>().text = title;
		GameView.UpdateButtonAction(CustomGameObject.FindChild(Buttons, "ButtonNG"), ActionNG);
		
		// The details are filled here and again by UpdateUI in Create.
		UpdateItemDetail();
	}
	
	public void UpdateUI()
	{
		UpdateItemDetail();
	}
	
	private void UpdateItemDetail()
	{
		CustomGameObject.FindChild(Window, "ItemInfo/Name").GetComponent<UILabel>().text = masterItem.name;
		masterItem.ChangeSprite(CustomGameObject.FindChild(Window, "ItemInfo/Icon").GetComponent<UISprite>());
		CustomGameObject.FindChild(Window, "ItemInfo/ItemDetail").GetComponent<UILabel>().text = masterItem.detail;
		CustomGameObject.FindChild(Window, "ItemInfo/StDetail/Detail").GetComponent<UILabel>().text = masterItem.longDisplayDetail;
		// Integer division, so a sell value of 75 shows 37G.
		var sell = masterItem.sell / 2;
		CustomGameObject.FindChild(Window, "ItemInfo/Consume").GetComponent<UILabel>().text = sell.ToString() + "G";
		if (masterItem.isShowRare)
		{
			CustomGameObject.FindComponent<UISprite>(Window, "ItemInfo/Rank").gameObject.SetActive(true);
			CustomGameObject.FindComponent<UISprite>(Window, "ItemInfo/Rank").spriteName = masterItem.rareSpriteName;
		}
		else
		{
			CustomGameObject.FindComponent<UISprite>(Window, "ItemInfo/Rank").gameObject.SetActive(false);
		}
		
		// アイテムに付いている属性のスプライト表示をする
		var elementSprite = CustomGameObject.FindComponent<UISprite>(Window, "ItemInfo/Element");
		// The element sprite is set only when the panel has one.
		if (elementSprite != null)
		{
			elementSprite.spriteName = masterItem.ElementSpriteName();
		}
	}
	
	private void SetIconPosition()
	{
		CustomGameObject.SetPositionX(CustomGameObject.FindChild(Window, "ItemInfo/Icon"), - CustomGameObject.FindChild(Window, "ItemInfo/Icon").GetComponent<UISprite>().width/2 + -CustomGameObject.FindChild(Window, "ItemInfo/Name").GetComponent<UILabel>().width/2);
	}
	
	public override void ActionOpenWindow()
	{
		base.ActionOpenWindow();
	}
}

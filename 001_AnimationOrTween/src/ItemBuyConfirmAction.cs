/*
 * Shows a purchase confirmation window for one shop item in which the player picks a quantity,
 * then passes the item and quantity to TownController.ShopExecute. Create builds the panel, Init
 * binds the goods and hooks the text field, and UpdateUI clamps the quantity and redraws. The
 * count field is the shared state. Text edits and the up, down, max and min buttons all change it
 * and then go through UpdateUI, which keeps it between 1 and maxCount before writing it back to
 * the field and the total label.
 */
using UnityEngine;

public class ItemBuyConfirmAction : CommonWindowAction
{
	private MasterTownGoodsModel goods;
	/// <summary>
	/// Quantity to buy. It starts at 1 and is clamped by UpdateUI after every change.
	/// </summary>
	private int count = 1;
	
	public static GameObject Create(int depth, MasterTownGoodsModel goods)
	{
		var window = GameView.CreatePanel("Town/ItemConfirm", GameCore.instance.Main, depth);
		var action = window.AddComponent<ItemBuyConfirmAction>();
		action.MainPanel.GetComponent<UIPanel>().depth = depth+1;
		action.Init(goods);
		action.UpdateUI();
		action.PlayWindow();
		return window;
	}
	
	MasterTownModel shop { get { return MasterTownModel.GetSelectShop(); } }
	
	/// <summary>
	/// Largest quantity the player can afford, capped by masterItem.count. Example: 1000 gold at a
	/// price of 300 gives 3 by integer division, and a masterItem.count of 2 lowers it to 2.
	/// </summary>
	private int maxCount
	{
		get 
		{
			var count = UserModel.myUser.gameMoney / goods.sell;
			if(masterItem.count < count)
			{
				return masterItem.count;
			}
			return count;
		}
	}
	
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
	
	protected GameObject Input { get { return CustomGameObject.FindChild(Window, "Input"); } }
	protected UIInput uiInput { get { return Input.GetComponent<UIInput>(); } }

	public void Init(MasterTownGoodsModel goods)
	{
		this.goods = goods;
		// When the player cannot afford even one, the window switches to SingleMode before the
		// base Init runs.
		if(UserModel.myUser.gameMoney >= goods.sell)
		{
		}
		else
		{
			SingleMode();
		}
		Init();
		uiInput.onChange.Add(new EventDelegate(CallbackChange));
		UpdateItemDetail();
	}
	public void CallbackChange()
	{
		// When the parse fails, TryParse sets count to 0, so the field is rewritten and UpdateUI
		// then raises the value to 1.
		if(int.TryParse(uiInput.value, out count))
		{
			UpdateUI();
		}
		else
		{
			uiInput.value = count.ToString();
			UpdateUI();
		}
	}
	
	public void UpdateUI()
	{
		// The upper clamp runs first, so when maxCount is 0 the count ends at 1 rather than 0.
		if(count > maxCount) 
		{
			count = maxCount;
		}
		if(count < 1) 
		{
			count = 1;
		}
		UpdateInput();
		UpdateItemDetail();
	}
	
	private void UpdateInput()
	{
		// Button handlers are rebound on every refresh, along with the field text, the max label
		// and the total price.
		GameView.UpdateButtonAction(CustomGameObject.FindChild(Input, "UpButton"), ActionUp);
		GameView.UpdateButtonAction(CustomGameObject.FindChild(Input, "DownButton"), ActionDown);
		GameView.UpdateButtonAction(CustomGameObject.FindChild(Input, "MaxButton"), ActionMax);
		GameView.UpdateButtonAction(CustomGameObject.FindChild(Input, "MinButton"), ActionMin);
		uiInput.value = count.ToString();
		CustomGameObject.FindChild(Input, "Detail").GetComponent<UILabel>().text = "(最大 " + maxCount + ")";
		// The total is count times the unit price, for example 2 at 300 shows 600G.
		CustomGameObject.FindChild(Window, "Total").GetComponent<UILabel>().text = "合計　" + (count * goods.sell) + "G";
	}
	
	private void ActionUp()
	{
		count++;
		if(count > maxCount)
		{
			count = maxCount;
		}
		UpdateUI();
	}
	
	private void ActionDown()
	{
		count--;
		if(count < 1)
		{
			count = 1;
		}
		UpdateUI();
	}
	
	private void ActionMax()
	{
		count = maxCount;
		UpdateUI();
	}
	
	private void ActionMin()
	{
		count = 1;
		UpdateUI();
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
	
	/// <summary>
	/// Only the chosen quantity is sent, with no unit, and the window is destroyed right after the
	/// coroutine starts.
	/// </summary>
	public override void ActionOK()
	{
		GameCore.instance.StartCoroutine(GameCore.instance.LoadC<TownController>().ShopExecute(goods, null, count));
		Destroy(gameObject);
	}
}

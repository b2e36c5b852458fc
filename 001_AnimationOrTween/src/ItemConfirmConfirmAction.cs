/*
 * Shows a compose confirmation for one recipe, listing its materials with owned counts, the gold
 * cost and whether the player has enough. Create binds the recipe through Init, and UpdateUI draws
 * every label. The UI accessor properties look their components up under Window on each access
 * instead of caching them. ActionOK checks materials and gold again and only then starts
 * TownController.ComposeExecute and closes the window.
 */
using UnityEngine;
using System;

public class ItemConfirmConfirmAction : CommonWindowAction
{
	private MasterComposeItemModel goods;
	/// <summary>
	/// Stays at 1 and is the quantity passed to ComposeExecute.
	/// </summary>
	private int count = 1;
	
	public static GameObject Create(int depth, MasterComposeItemModel goods)
	{
		var window = GameView.CreatePanel("Town/ComposeConfirm", GameCore.instance.Main, depth);
		var action = window.AddComponentSafe<ItemConfirmConfirmAction>();
		action.MainPanel.GetComponent<UIPanel>().depth = depth + 1;				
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

	private UILabel NameLabel {
		get { 
			return Window.FindComponent<UILabel>("ItemInfo/Name");
		}
	}

	private UILabel ConsumeLabel {
		get { 
			return Window.FindComponent<UILabel>("ItemInfo/Consume");
		}
	}

	private UISprite IconSprite {
		get { 
			return Window.FindComponent<UISprite>("ItemInfo/Icon");
		}
	}

	private UILabel ItemDetailLabel {
		get { 
			return Window.FindComponent<UILabel>("ItemInfo/ItemDetail");
		}
	}

	private UILabel StDetailLabel {
		get { 
			return Window.FindComponent<UILabel>("ItemInfo/StDetail/Detail");
		}
	}

	private UISprite RankSprite {
		get { 
			return Window.FindComponent<UISprite>("ItemInfo/Rank");
		}
	}

	private UISprite ElementSprite {
		get { 
			return Window.FindComponent<UISprite>("ItemInfo/Element");
		}
	}
	
	//一応ボタンを更新用に
	private GameObject ButtonOk
	{
		get { return Window.FindChild("Buttons/ButtonOK");}		
	}
	
	public void UpdateUI()
	{
		UpdateItemDetail();		
	}
	
	public void Init(MasterComposeItemModel goods)
	{
		Init();
		this.goods = goods;		
	}
	
	private void UpdateItemDetail()
	{		
		NameLabel.text = masterItem.name;
		// The Consume label shows the item's sell value. The recipe's gold cost appears in the
		// material rows, taken from needMoney.
		ConsumeLabel.text = masterItem.sell + "G";
		masterItem.ChangeSprite(IconSprite);
		ItemDetailLabel.text = masterItem.detail;
		StDetailLabel.text = masterItem.longDisplayDetail;
		if (masterItem.isShowRare)
		{
			RankSprite.spriteName = masterItem.rareSpriteName;
			RankSprite.gameObject.SetActive(true);
		}
		else
		{
			RankSprite.gameObject.SetActive(false);
		}
		
		ElementSprite.spriteName = masterItem.ElementSpriteName();
		
		// Title and text come from the selected shop unless gold or materials fall short. In that
		// case OK is greyed and a red warning replaces the text. Gold is checked first, so when
		// both are short only the gold warning appears.
		TitleLabel.text = shop.ConfirmTitle;
		if(UserModel.myUser.gameMoney < goods.needMoney)
		{
			GameView.UpdateColor(ButtonOk, Color.gray);
			DetailLabel.text =  "ゴールドが足りません！";
			DetailLabel.color = Color.red;
		}
		//素材が足りるかどうか
		else if(!goods.CheckCompose())
		{
			GameView.UpdateColor(ButtonOk, Color.gray);
			DetailLabel.text =  "素材が足りません！";
			DetailLabel.color = Color.red;
		}
		else
		{
			DetailLabel.text = shop.ConfirmDetail;
		}
		
		//素材アイテムリストを取得
		var materialList = goods.masterComposeItemConditionList;
		// There are five fixed rows. The first materialList.Count rows show materials, the next
		// shows the gold cost, and the rest are blanked. Example: three materials fill rows 1 to
		// 3, gold goes in row 4 and row 5 is hidden. With five materials there is no gold row.
		for(int i = 1; i <= 5; i ++)
		{
			var parentObj = Window.FindChild("Material/" + i.ToString());
			var nameLabel = parentObj.FindChild("Name").GetComponent<UILabel>();
			var countLabel = parentObj.FindChild("Count").GetComponent<UILabel>();
			var haveLabel = parentObj.FindChild("Have").GetComponent<UILabel>();
			// An icon is created in every row, and blank rows hide it.
			var iconAction = ItemIconAction.Create(parentObj.FindChild("ItemIconPos"));
			if(materialList.Count >= i)
			{
				var masterItem = materialList[i - 1];
				var haveCount = UserItemModel.GetItemsCount(masterItem.masterItem.id);
				nameLabel.text = masterItem.masterItem.name;
				countLabel.text = "x" + masterItem.count.ToString();
				haveLabel.text = "(所持数" + haveCount.ToString() +")"; 

				// A row turns red when the owned count is below the required count.
				if(haveCount < masterItem.count)
				{
					nameLabel.color = Color.red;
					countLabel.color = Color.red;
					haveLabel.color = Color.red;
				}
				iconAction.UpdateUI(masterItem.masterItem);
			}
			else if((materialList.Count) + 1 == i)
			{//金
				nameLabel.text = goods.needMoney.ToString() + "G";
				countLabel.text = string.Empty;
				haveLabel.text = "(所持" + UserModel.myUser.gameMoney.ToString() + "G)";
				if(UserModel.myUser.gameMoney < goods.needMoney)
				{
					nameLabel.color = Color.red;
					countLabel.color = Color.red;
					haveLabel.color = Color.red;
				}
				iconAction.UpdateMoneyUI();
			}
			else
			{
				nameLabel.text = string.Empty;
				countLabel.text = string.Empty;
				haveLabel.text = string.Empty;
				iconAction.gameObject.SetActive(false);
			}
		}
	}
	
	private void SetIconPosition()
	{
		// Shifts the icon left by half its own width plus half the name label's width.
		var position = - IconSprite.width/2 + -NameLabel.width/2;
		CustomGameObject.SetPositionX(IconSprite.gameObject, position);
	}

	public override void ActionOK()
	{
		//素材が足りるかどうか
		var materialCorrect = goods.CheckCompose();
		// Materials and gold are checked again here. If either falls short, nothing happens and
		// the window stays open.
		if(materialCorrect && !(UserModel.myUser.gameMoney < goods.needMoney))
		{
			GameCore.instance.StartCoroutine(GameCore.instance.LoadC<TownController>().ComposeExecute(goods, null, count));
			Destroy(gameObject);
		}
		
	}
	
	public override void ActionOpenWindow()
	{
		base.ActionOpenWindow();

	}

}

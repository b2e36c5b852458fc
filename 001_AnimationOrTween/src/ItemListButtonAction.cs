/*
 * Builds one tappable row of the player's item list from Item/ButtonUnit. Generate stores the item
 * and row index. UpdateUI places the row by its line, shows the name, icon and held count, and
 * binds a tap. The tap opens the item's detail confirmation through TownController, run on
 * GameCore.
 */
using System;
using UnityEngine;

public class ItemListButtonAction : CommonObjectAction {

	UserItemModel item;

	public static GameObject Generate(GameObject parent,UserItemModel item,int line) {

		var obj = GameView.CreateParts("Item/ButtonUnit",parent);
		obj.AddComponent<ItemListButtonAction>();
		obj.GetComponent<ItemListButtonAction>().Setting(item,line);
		obj.GetComponent<ItemListButtonAction>().UpdateUI();
		return obj;
	}

	public void Setting(UserItemModel item,int line) {
		this.item = item;
		this.line = line;
	}

	private int rank{ 
		get{ 
			return UserModel.myUser.arenaBattleRank;
		}
	} 

	public void UpdateUI() {

		// Y = startPos − line × (height + 10), so each row sits one height plus a 10-unit gap
		// below the previous one.
		CustomGameObject.SetPositionY(gameObject,startPos - line * (height + 10));

		CustomGameObject.FindChild(gameObject,"Name").GetComponent<UILabel>().text = item.masterItem.name;
		item.masterItem.ChangeSprite(CustomGameObject.FindChild(gameObject,"Icon").GetComponent<UISprite>());
        CustomGameObject.FindChild(gameObject,"Count").GetComponent<UILabel>().text = "(所持数 " + item.count + ")";
		GameView.UpdateButtonAction(gameObject, new GameCore.Callback(Action),
		                            (int)GameCore.SEType.ENTER);
	}


	public void Action() {
		// The held UserItemModel is passed, whereas ItemIconAction passes a MasterItemModel to the
		// same confirmation.
		GameCore.instance.StartCoroutine(GameCore.instance.LoadC<TownController>().ItemDetailConfirm(item));
	}
}

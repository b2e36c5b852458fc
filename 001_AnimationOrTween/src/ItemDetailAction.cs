/*
 * Builds one row of an item list from the Item/ButtonUnit prefab. Generate attaches this
 * component, stores the item and row index, then lays out the row; this order matters because
 * UpdateUI reads both values. The row shows the item's name, icon and held count.
 */
using System;
using UnityEngine;

public class ItemDetailAction : CommonObjectAction {

	UserItemModel item;

	public static GameObject Generate(GameObject parent,UserItemModel item,int line) {

		var obj = GameView.CreateParts("Item/ButtonUnit",parent);
		obj.AddComponent<ItemDetailAction>();
		obj.GetComponent<ItemDetailAction>().Setting(item,line);
		obj.GetComponent<ItemDetailAction>().UpdateUI();
		return obj;
	}

	public void Setting(UserItemModel item,int line) {
		this.item = item;
		this.line = line;
	}

	public override int startPos {
		get {
			return 20;
		}
	}

	public override int endPos {
		get {
			// Integer arithmetic: with base.endPos 1000, baseHeight 1136 and gameHeight 960 this
			// is 1000 − (660 + 176) / 2 = 1000 − 418 = 582.
			return base.endPos - (660 + (GameValue.baseHeight - GameValue.gameHeight)) / 2;
		}
	}

    public override int topHideY
    {
        get
        {
            return 768;
        }
    }

    private int rank{ 
		get{ 
			return UserModel.myUser.arenaBattleRank;
		}
	} 

	public void UpdateUI() {

		CustomGameObject.SetPositionY(gameObject,startPos - line * (height + 10));

		CustomGameObject.FindChild(gameObject,"Name").GetComponent<UILabel>().text = item.masterItem.name;
		item.masterItem.ChangeSprite(CustomGameObject.FindChild(gameObject,"Icon").GetComponent<UISprite>()); 
		CustomGameObject.FindChild(gameObject,"Count").GetComponent<UILabel>().text = "(所持数 " + item.count + ")"; 
	}

	public void Action() {

	}

}

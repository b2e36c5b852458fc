/*
 * Builds one tappable item row for the dungeon lobby from the Item/ButtonDungeon prefab. Generate
 * stores the item and row index. UpdateUI then positions the row, fills the name, "×count" and
 * icon, and binds a tap to Action, which hands the item to DungeonLobbyAction.instance.
 */
using System;
using UnityEngine;

public class ItemDungeonAction : CommonObjectAction {

	GameItemModel item;

	public static GameObject Generate(GameObject parent,GameItemModel item,int line) {

		var obj = GameView.CreateParts("Item/ButtonDungeon",parent);
		obj.AddComponent<ItemDungeonAction>();
		obj.GetComponent<ItemDungeonAction>().Setting(item,line);
		obj.GetComponent<ItemDungeonAction>().UpdateUI();
		return obj;
	}

	public void Setting(GameItemModel item,int line) {
		this.item = item;
		this.line = line;
	}

	public override int startPos {
		get {
			return 400;
		}
	}

	public override int endPos {
		get {
			// Subtracting the negated difference adds it: with base.endPos 1000, baseHeight 1136
			// and gameHeight 960 this is 1000 − 100 + 176 = 1076.
			return base.endPos - 100 - -(GameValue.baseHeight - GameValue.gameHeight);
		}
	}

    public override int topHideY
    {
        get
        {
            return 768;
        }
    }

    public void UpdateUI() {

		CustomGameObject.SetPositionY(gameObject,startPos - line * (height + 10));

		CustomGameObject.FindChild(gameObject,"Name").GetComponent<UILabel>().text = item.masterItem.name;
        // A count of 3 shows "×3".
        CustomGameObject.FindChild(gameObject, "Value").GetComponent<UILabel>().text = "×" + item.count + string.Empty;
        item.masterItem.ChangeSprite(CustomGameObject.FindChild(gameObject,"Icon").GetComponent<UISprite>());
		GameView.UpdateButtonAction(gameObject, new GameCore.Callback(Action));
	}

	public void Action() {
		// DungeonLobbyAction.instance must be set by the time the row is tapped.
		DungeonLobbyAction.instance.ActionItem(item);
	}
}

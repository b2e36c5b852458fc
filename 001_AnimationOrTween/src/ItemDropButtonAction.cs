/*
 * Builds one row of an obtained-items list from the Item/ButtonDrop prefab. Each Generate overload
 * attaches this component and passes either an "a:b" string or a GameRewardModel to the matching
 * Setting. It then calls UpdateUI, which reads the stored reward and line, so Setting must come
 * first. UpdateUI places the row and fills the name, the count and a reward icon created under
 * ItemIconPos.
 */
using System;
using UnityEngine;

//--------------+- ItemDropButtonAction.cs ++----------------------------------------
//  獲得アイテム一覧のボタン
//-----------------------------------------------------------------------------
public class ItemDropButtonAction : CommonObjectAction {

	GameRewardModel reward;

	public static GameObject Generate(GameObject parent, string data,int line) {

		var obj = GameView.CreateParts("Item/ButtonDrop",parent);
		obj.AddComponent<ItemDropButtonAction>();
		obj.GetComponent<ItemDropButtonAction>().Setting(data,line);
		obj.GetComponent<ItemDropButtonAction>().UpdateUI();
		return obj;
	}

	public static GameObject Generate(GameObject parent, GameRewardModel reward, int line = 0) {

		var obj = GameView.CreateParts("Item/ButtonDrop", parent);
		obj.AddComponent<ItemDropButtonAction>();
		obj.GetComponent<ItemDropButtonAction>().Setting(reward, line);
		obj.GetComponent<ItemDropButtonAction>().UpdateUI();
		return obj;
	}

	public void Setting(string data,int line) {
		this.line = line;
		// The string is split on ':' and its first two parts are parsed as ints into the reward's
		// second and third constructor arguments. For example, "3:10" gives 3 and 10, with 1 and
		// zeros for the rest. A string with no ':' or with non-numeric parts throws.
		reward = new GameRewardModel(1, int.Parse(data.Split(':') [0]), int.Parse(data.Split(':') [1]), 0, 0, 0);
    }

	public void Setting(GameRewardModel reward,int line) {
		this.line = line;
		this.reward = reward;
	}

	//------------------- public (メソッド) ---------------------
	public void UpdateUI() {
        CustomGameObject.SetPositionY(gameObject, startPos - line * (height + 10));

        CustomGameObject.FindChild(gameObject,"Name").GetComponent<UILabel>().text = reward.displayNormalName;
		CustomGameObject.FindChild(gameObject,"Value").GetComponent<UILabel>().text = reward.displayCount;
        // The icon is created with flgUnit false, so a unit reward is drawn as a plain reward icon
        // rather than the unit image.
        ItemIconAction.Create(CustomGameObject.FindChild(gameObject, "ItemIconPos"), reward,false);
    }

	public void Action() {
	}


    public override int startPos
    {
        get
        {
            return 90;
        }
    }

}

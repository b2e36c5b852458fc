/*
 * Builds a reward row from the Item/ButtonDrop prefab. Each Create overload puts the prefab under
 * the parent, attaches this component and fills the icon and the name. The two-argument overload
 * treats the reward as not yet obtained. Each serialized reference is optional, and the price
 * label is always hidden.
 */
using UnityEngine;


public class ButtonDropAction : MonoBehaviour {
	[SerializeField]private GameObject itemIconPos;
	[SerializeField]private UILabel nameLabel;
	[SerializeField]private UILabel valueLabel;

	public static ButtonDropAction Create(GameObject parent, GameRewardModel reward,bool isClear) { 
		GameObject obj = GameView.CreateParts("Item/ButtonDrop", parent);
		ButtonDropAction action = CustomGameObject.AddComponentSafe<ButtonDropAction> (obj);
		action.enabled = true;
		action.UpdateUI (reward,isClear);
		return action;
	}
	public static ButtonDropAction Create(GameObject parent, GameRewardModel reward) { 
		GameObject obj = GameView.CreateParts("Item/ButtonDrop", parent);
		ButtonDropAction action = CustomGameObject.AddComponentSafe<ButtonDropAction> (obj);
		action.enabled = true;
		action.UpdateUI (reward,false);
		return action;
	}

	private void UpdateUI(GameRewardModel reward,bool isClear){
		//アイテムアイコン
		if (itemIconPos != null) {
			ItemIconAction.Create (itemIconPos, reward);
		}
		//名称
		if (nameLabel != null) {
			string text = reward.displayName;
			//達成済
			if (isClear==true) {
				// NGUI color tags wrap the name. Obtained rewards get AAAAAA and a 獲得済 prefix,
				// others get plain FFFFFF, and [-] closes the color.
				text = "[" + "AAAAAA" + "]" + "獲得済" + " " + text    + "[-]";
			} else {
				text = "[" + "FFFFFF" + "]" +"" + "" + text    + "[-]";
			}
			nameLabel.text = text;
		}
		//値段表示を消しておく
		if(valueLabel!=null) {
			valueLabel.enabled=false;
		}
	}
	
}

/*
 * Draws the same slot button from a MasterItemModel instead of a held item. Generate sets
 * masterItem directly and redraws. The overriding UpdateUI mirrors the base one but leaves the
 * count empty. UpdateUIParty sets masterItem, redraws, and for null paints the grey "no equipment"
 * placeholder; the inherited item field plays no part in this drawing.
 */
using UnityEngine;

public class ItemPageEquipButtonAction : ItemPageButtonAction {

	protected MasterItemModel masterItem;

	public static GameObject Generate(GameObject parent,MasterItemModel item) {
		
		var obj = GameView.CreateParts("Town/GoodsButton2",parent);
		var action = CustomGameObject.AddComponentSafe<ItemPageEquipButtonAction>(obj);
		action.masterItem = item;
		action.UpdateUI();
		return obj;
	}

	public override void UpdateUI() {
		
		// A null master item only hides the element mark; UpdateUIParty handles the rest of the
		// empty state.
		if (masterItem == null) {
			ElementSprite.gameObject.SetActive(false);
			return;
		}
		
		GameView.UpdateAllColor(this.gameObject,Color.white,false);
		
		NameLabel.text = "[000000]" + masterItem.name + "[-]";
		masterItem.ChangeSprite(IconSprite);
		// The count label is cleared, so no number shows.
		CountLabel.text = string.Empty;
		
		if (masterItem.isShowRare) {
			RankSprite.spriteName = masterItem.rareSpriteName;
			RankSprite.gameObject.SetActive(true);
		} else {
			RankSprite.gameObject.SetActive(false);
		}
		ElementSprite.spriteName = masterItem.ElementSpriteName();
	}

	/// <summary>
	/// Because this takes a MasterItemModel, it is an overload beside the base UpdateUIParty, not
	/// an override.
	/// </summary>
	public void UpdateUIParty (MasterItemModel item, int iconNum = 4)
	{
		
		this.masterItem = item;
		
		UpdateUI();
		
		if (item == null) {
			NameLabel.text = "[000000]装備なし[-]";
			RankSprite.gameObject.SetActive(false);
			MasterItemModel.ChangeSprite(IconSprite,iconNum);
			GameView.UpdateAllColor(this.gameObject,Color.gray,false);
		}
	}
}

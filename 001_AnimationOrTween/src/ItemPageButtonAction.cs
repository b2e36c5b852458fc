/*
 * Draws an item slot button from the Town/GoodsButton2 prefab, with name, icon, count, rank and
 * element. Setting stores the item and UpdateUI redraws from it. UpdateUIParty wraps both and
 * turns a null item into a grey "no equipment" slot. The child lookups run again on every property
 * access. UpdateUI and UpdateUIParty are virtual, so a subclass can draw from another model.
 */
using System;
using UnityEngine;

public class ItemPageButtonAction : CommonObjectAction {

	protected UserItemModel item;

	public static GameObject Generate(GameObject parent,UserItemModel item) {

		var obj = GameView.CreateParts("Town/GoodsButton2",parent);
		obj.AddComponent<ItemPageButtonAction>();
		obj.GetComponent<ItemPageButtonAction>().Setting(item);
		obj.GetComponent<ItemPageButtonAction>().UpdateUI();
		return obj;
	}
	
	protected UILabel NameLabel {
		get{ return CustomGameObject.FindComponent<UILabel>( this.gameObject, "Name"); }
	}
	protected UISprite IconSprite {
		get{ return CustomGameObject.FindComponent<UISprite>( this.gameObject, "Icon"); }
	}
	protected UILabel CountLabel {
		get{ return CustomGameObject.FindComponent<UILabel>( this.gameObject, "Count"); }
	}
	protected GameObject FrameObj {
		get{ return this.gameObject; }
	}
	protected UISprite RankSprite {
		get{ return CustomGameObject.FindComponent<UISprite>( this.gameObject, "Rank"); }
	}
	protected UISprite ElementSprite {
		get{ return CustomGameObject.FindComponent<UISprite>( this.gameObject, "Element"); }
	}
	
	public void Setting(UserItemModel item) {
		this.item = item;
	}
	
	//------------------- public (メソッド) ---------------------
	public virtual void UpdateUI() {

		// A null item only hides the element mark and leaves the other children as they were;
		// UpdateUIParty paints the empty state afterwards.
		if (item == null) {
			ElementSprite.gameObject.SetActive(false);
			return;
		}
		
		// Resets the whole button to white first, which undoes the grey tint an empty slot gets.
		GameView.UpdateAllColor(this.gameObject,Color.white,false);

		// NGUI colour tags make the name black and the count white, e.g. "[000000]Sword[-]".
		NameLabel.text = "[000000]" + item.masterItem.name + "[-]";
		item.masterItem.ChangeSprite(IconSprite);
		CountLabel.text = "[FFFFFF]" + item.ItemCountLabel() + "[-]";

        // The rank mark shows only for items flagged isShowRare.
        if (item.masterItem.isShowRare) {
			RankSprite.spriteName = item.masterItem.rareSpriteName;
			RankSprite.gameObject.SetActive(true);
		} else {
			RankSprite.gameObject.SetActive(false);
		}
		ElementSprite.spriteName = item.masterItem.ElementSpriteName();
	}

	public virtual void UpdateUIParty (UserItemModel item, int iconNum = 4)
	{

		// The item is stored, UpdateUI draws it, and only then does the null case overwrite the
		// result.
		this.Setting(item);

		UpdateUI();

		if (item == null) {
			NameLabel.text = "[000000]装備なし[-]";
			RankSprite.gameObject.SetActive(false);
			// iconNum goes to ChangeSprite to pick the placeholder icon; callers that omit it pass
			// 4.
			MasterItemModel.ChangeSprite(IconSprite,iconNum);
			GameView.UpdateAllColor(this.gameObject,Color.gray,false);
		}
	}

	public void Active(bool active) {
		// active false selects common_btn_01 and true selects common_btn_04 for the sprites under
		// this object.
		GameView.UpdateAllSprite(this.gameObject, active == false ? "common_btn_01" : "common_btn_04");
	}

	public void Action() {
		
	}
}

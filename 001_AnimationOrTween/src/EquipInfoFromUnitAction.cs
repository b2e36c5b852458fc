/*
 * Draws a unit's current weapon, armour and accessory slots, each in its own child object. Awake
 * fills any slot reference not set in the inspector by looking up Equip01 to Equip03. UpdateUI
 * hides the whole object for a null unit. Otherwise it passes equip_1, equip_4 and equip_5 to
 * SetEquipInfo, which writes the name, rank, element and icon. Empty slots are greyed out and get
 * a placeholder icon.
 */
using System;
using UnityEngine;

/// <summary>
/// 現在装備可能なユニットの装備情報
/// </summary>
public class EquipInfoFromUnitAction : MonoBehaviour
{
	public GameObject equipButtonsWep;//!< ユニットの装備品の武器
	public GameObject equipButtonsDef;//!< ユニットの装備品の防具
	public GameObject equipButtonsAcc;//!< ユニットの装備品のアクセサリー

	/// <summary>
	/// Slot kinds that GetIconSpriteName uses to pick the placeholder icon for an empty slot.
	/// </summary>
	private readonly int TypeWep = 1, TypeDef = 2, TypeAcc = 3;

	void Awake()
	{
		if (null == equipButtonsWep)
		{
			equipButtonsWep = CustomGameObject.FindChild(gameObject, "Equip01");
		}

		if (null == equipButtonsDef)
		{
			equipButtonsDef = CustomGameObject.FindChild(gameObject, "Equip02");
		}

		if (null == equipButtonsAcc)
		{
			equipButtonsAcc = CustomGameObject.FindChild(gameObject, "Equip03");
		}
	}

	/// <summary>
	/// ユニットの現在の装備情報を更新
	/// 未装備の場合に表示する画像を変更したいとのことで修正
	/// 本来InterfaceModel型である必要性は無い
	/// </summary>
	/// <param name="userUnit">InterfaceModel型</param>
	public void UpdateUI(InterfaceModel userUnit)
	{
		// A null unit hides the panel; the next call with a unit shows it again.
		if (null == userUnit)
		{
			gameObject.SetActive(false);
			return;
		}

		gameObject.SetActive(true);

		//未装備＆装備できない場合、表示する画像を変更する
		SetEquipInfo(userUnit.equip_1, equipButtonsWep, TypeWep);
		SetEquipInfo(userUnit.equip_4, equipButtonsDef, TypeDef);
		SetEquipInfo(userUnit.equip_5, equipButtonsAcc, TypeAcc);
	}

    /// <summary>
    /// 装備情報表示
    /// 未装備&装備できない場合、鍵orsilhouette
    /// </summary>
    /// <param name="item">Item.</param>
    /// <param name="obj">Object.</param>
    /// <param name="type">Type：武器、防具、アクセ</param>
    private void SetEquipInfo(MasterItemModel item, GameObject obj, int type)
    {
        // A slot object missing from the hierarchy is skipped without changes.
        if (obj == null) return;

		UISprite sprite = CustomGameObject.FindComponent<UISprite>(obj, "Sprite");

        //名前
		CustomGameObject.FindComponent<UILabel>(obj, "Val1").text = item != null ? item.name : "[666666]装備なし[-]";

        //アイコン
        sprite.color = item != null ? Color.white : Color.gray;

        //ランク
        CustomGameObject.FindComponent<UISprite>(obj, "Rank").spriteName = item != null ? item.rareSpriteName : string.Empty;

		// 武器の属性アイコン
		GetIconSpriteName(item, type, sprite);

		// The Element sprite is optional in the prefab; an empty slot clears it.
		UISprite element = CustomGameObject.FindComponent<UISprite>(obj, "Element");
		if (element != null)
		{
			element.spriteName = item != null ? item.ElementSpriteName() : string.Empty;
		}

        //背景
        obj.GetComponent<UISprite>().color = item != null ? Color.white : Color.gray;
    }

    /// <summary>
    /// ->装備情報表示
    /// </summary>
    /// <param name="item">Item.</param>
    /// <param name="type">装備カテゴリ：武器、防具、アクセ</param>
	private void GetIconSpriteName(MasterItemModel item, int type, UISprite sprite)
	{
		if (sprite == null) return;

        // An equipped item draws its own icon; only empty slots fall through to the placeholders.
        if (item != null)
        {
			item.ChangeSprite(sprite);
			return;
		}

		//武器(12)・防具(19)・アクセ(20)を未装備&装備できない時、表示する画像を変更する
        if (type == TypeWep)
		{
			MasterItemModel.ChangeSprite(sprite, 12);
		}                                                            
        else if (type == TypeDef)
		{
			MasterItemModel.ChangeSprite(sprite, 19);
		}
		else
		{
			// Any type other than weapon or armour gets the accessory placeholder.
			MasterItemModel.ChangeSprite(sprite, 20);
		}
	}
}

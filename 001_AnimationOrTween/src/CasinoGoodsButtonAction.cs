using UnityEngine;

/// <summary>
/// カジノグッズ交換ボタンアクション
/// </summary>
public class CasinoGoodsButtonAction : ItemPageEquipButtonAction
{
	/// <summary>
	/// 生成
	/// </summary>
	public static GameObject Generate(GameObject parent, MasterItemModel item)
	{
		// CreateUIPanel is expected to attach this component already; AddComponentSafe covers a
		// prefab that lacks it.
		var instance = GameView.CreateUIPanel<CasinoGoodsButtonAction>("Casino/CasinoGoodsButton", parent);
		CasinoGoodsButtonAction button = CustomGameObject.AddComponentSafe<CasinoGoodsButtonAction>(instance);
		button.masterItem = item;
		button.UpdateUI();
		return instance;
	}
}

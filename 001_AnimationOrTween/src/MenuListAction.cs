/*
 * Builds the "other" menu as a vertical list of MenuButtonAction rows. Create sets depth, adds the
 * rows, then sets up scrolling. Rows are added in a fixed order, and some appear only under
 * conditions. Lobi is skipped in review or develop builds. Each web-page entry appears only when
 * its master URL value is non-empty. The code and cross-transfer entries are skipped in review.
 */
using UnityEngine;
using System.Collections.Generic;

public class MenuListAction : CommonUIAction
{
	/// <summary>
	/// Running row index. It sets each button's vertical slot and its "List"+n name, and is never
	/// reset.
	/// </summary>
	private int buttonNumber = 0;

	public static GameObject Create(GameObject parent, int depth)
	{
		GameObject obj = GameView.CreateUIPanel<MenuListAction>("Menu/MenuList", parent, -1);
		MenuListAction action = obj.GetComponent<MenuListAction>();
		action.InitDepth();
		action.UpdateUI();
		action.SettingScroll();
		return obj;
	}

	protected override GameObject Header
	{
		get { return CustomGameObject.FindChild(TopAnchor, "TopPanel/Header"); }
	}

	public void UpdateUI()
	{
		UpdateListUI();
	}

	/// <summary>
	/// Rows appear in call order. A skipped conditional entry leaves no gap, because buttonNumber
	/// only increases when a row is generated.
	/// </summary>
	private void UpdateListUI()
	{
		GenerateButton("フレンド", "friend", string.Empty);
		if(!GameLogin.isReview && !GameDefine.is_develop) {
			GenerateButton("Lobiコミュニティ", "lobi", string.Empty);
		}
		GenerateButton("オプション", "option", string.Empty);
		if (MasterDefineModel.GetValueToString("HELP_URL") != string.Empty)
		{
			// Callback rows open a WebViewWindowAction on GameCore.instance.Main with the URL that
			// MasterDefineModel returns.
			GenerateButton("ヘルプ", () =>
			{
				WebViewWindowAction.Create(GameCore.instance.Main, "ヘルプ", string.Empty, MasterDefineModel.GetHelpURL(), 30000);
			});
		}

		if (MasterDefineModel.GetValueToString("INFO_RULE_URL") != string.Empty)
		{
			GenerateButton("利用規約", () =>
			{
				WebViewWindowAction.Create(GameCore.instance.Main, "利用規約", string.Empty, MasterDefineModel.GetInfoRuleURL(), 30000);
			});
		}

		if (MasterDefineModel.GetValueToString("INFO_COMMERCE_URL") != string.Empty)
		{
			GenerateButton("特定商取引法", () =>
			{
				WebViewWindowAction.Create(GameCore.instance.Main, "特定商取引法", string.Empty, MasterDefineModel.GetCommerceURL(), 30000);
			});
		}

		if (MasterDefineModel.GetValueToString("INFO_SPECIAL_THANKS_URL") != string.Empty)
		{
			GenerateButton("クレジット", () =>
			{
				WebViewWindowAction.Create(GameCore.instance.Main, "クレジット", string.Empty, MasterDefineModel.GetInfoSpecialThanksURL(), 30000);
			});
		}

		GenerateButton("データ引き継ぎ", "convert_info", string.Empty);
		if (!GameLogin.isReview)
		{
			GenerateButton("キャンペーンコード入力", "code_info", string.Empty);
			GenerateButton("クロスモンスターズからの引き継ぎ", "cq_info", string.Empty);
		}
		GenerateButton("レビュー", "storeReview", string.Empty);
		GenerateButton("お問い合わせ", "mailForm", string.Empty);
		GenerateButton("タイトルへ戻る", "title", string.Empty);

		#region Grid
		// The grid is repositioned after all rows exist, so the layout includes every generated
		// button.
		UIGrid grid = ScrollGrid;
		if(grid != null)
		{
			grid.Reposition();
		}
		#endregion

		#region Background
		SettingScroll();
		#endregion
	}

	/// <summary>
	/// Creates one row at index buttonNumber, names it "List"+index and then advances the counter.
	/// The first call yields List0.
	/// </summary>
	public void GenerateButton(string name, string action, string param)
	{
		var obj = MenuButtonAction.Generate(Objects, name, action, param, buttonNumber);
		obj.name = "List" + buttonNumber;
		buttonNumber++;
	}

	public void GenerateButton(string name, GameCore.Callback callback)
	{
		var obj = MenuButtonAction.Generate(Objects, name, callback, buttonNumber);
		obj.name = "List" + buttonNumber;
		buttonNumber++;
	}

    public override string GetTitleName()
	{
		return "その他";
	}

	public override int GetFooterType()
	{
		return 5;
	}
}

/*
 * Builds the stone purchase list: one CoinButtonAction row per entry in MasterStoneModel.shops, in
 * that order, plus a header showing free and paid stone counts. Create sets the depth and builds
 * the UI before calling SettingScroll. By then the EndPos marker has already been moved to the
 * last row's end.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Keeps a single static instance; the previous panel is destroyed before a new list is
/// created.
/// </summary>
public class CoinListAction : CommonAction
{
    public static CoinListAction instance;

    public static GameObject Create(GameObject parent, int depth)
    {
        if (instance != null) DestroyImmediate(instance.gameObject);
        var go = GameView.CreatePanel("Coin/List", parent, depth);
        instance = go.AddComponent<CoinListAction>();
        instance.InitDepth();
        instance.UpdateUI();
        instance.SettingScroll();
        return go;
    }

    protected override GameObject Header { get { return CustomGameObject.FindChild(TopAnchor, "TopPanel/Header"); } }

    public override void UpdateHeader()
    {
        CustomGameObject.FindChild(Header, "FreeStone/Num").GetComponent<UILabel>().text = UserModel.myUser.gameFreeCoin + string.Empty;
        CustomGameObject.FindChild(Header, "PayStone/Num").GetComponent<UILabel>().text = UserModel.myUser.gamePayCoin + string.Empty;
    }

    public void UpdateUI()
    {
        UpdateBackButton("Point", "List");

        UpdateFooter();
        UpdateHeader();
        UpdateListUI();
    }

    /// <summary>
    /// Index i is both the row's name suffix and its vertical slot, so rows follow the order of
    /// MasterStoneModel.shops.
    /// </summary>
    void UpdateListUI()
    {
        int i = 0;

        var sellCodeList = new List<string>();
        foreach (var stone in MasterStoneModel.shops)
        {
            sellCodeList.Add(stone.code);

            GenerateButton(stone, i);
            ++i;
        }
    }

    public void GenerateButton(MasterStoneModel stone, int i)
    {
        GameObject go = CoinButtonAction.Generate(Objects, stone, i);
        go.name = "List" + i;
        // Each new row moves EndPos to its own endPos. After the loop the marker sits at the last
        // row's end before SettingScroll runs.
        CustomGameObject.SetPositionY(CustomGameObject.FindChild(ScrollPanel, "EndPos"), go.GetComponent<CoinButtonAction>().endPos);
    }
}

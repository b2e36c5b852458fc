/*
 * Asks the user to confirm buying a shop item and, on OK, starts the purchase through
 * CoinShopController. Create passes the MasterItemShopModel to Init(masterShop), which stores it
 * before the base Init, so the detail getter has the item when the text is built.
 */
using UnityEngine;

public class CoinShopConfirmAction : CommonWindowAction
{
    MasterItemShopModel masterShop;

    public static GameObject Create(int depth, MasterItemShopModel masterShop)
    {
        GameObject obj = GameView.CreatePanel("Window/Warning", GameCore.instance.Main, depth);
        obj.AddComponent<CoinShopConfirmAction>();
        obj.GetComponent<CoinShopConfirmAction>().MainPanel.GetComponent<UIPanel>().depth = depth + 1;
        obj.GetComponent<CoinShopConfirmAction>().Init(masterShop);
        obj.GetComponent<CoinShopConfirmAction>().UpdateUI();
        obj.GetComponent<CoinShopConfirmAction>().PlayWindow();
        return obj;
    }

    protected override string title
    {
        get { return "購入確認"; }
    }

    protected override string detail
    {
        get
        {
            // For example, detail "A", consumeName "B" and sellValue 100 give "A", a blank line,
            // then "B" followed by 100 in yellow and the question suffix.
            return masterShop.detail + "\n\n" + masterShop.consumeName + CustomString.ToYellow(masterShop.sellValue.ToString()) + " で購入しますか？";
        }
    }

    protected override string buttonTextOK { get { return "購入する"; } }

    protected override string buttonTextNG { get { return "閉じる"; } }

    public void Init(MasterItemShopModel masterShop)
    {
        // The model is stored first so that anything reading detail during the base Init already
        // sees it.
        this.masterShop = masterShop;
        Init();
    }

    public void UpdateUI()
    {

    }

    public override void ActionOK()
    {
        GameCore.instance.StartCoroutine(GameCore.instance.LoadC<CoinShopController>().Execute(masterShop));
        // The purchase coroutine runs on GameCore.instance, so destroying this window right after
        // starting it does not stop the purchase.
        Destroy(gameObject);
    }

    public override void ActionNG()
    {
        base.ActionNG();
    }
}

/*
 * Builds the casino top screen and keeps its chip counts in step with the item-shop model. Create
 * loads the panel and draws it once. It then subscribes UpdateInfo and UpdateHeader to the shop's
 * completion event, so a finished purchase refreshes the chip labels and header; OnDestroy removes
 * both listeners. Each button handler checks the player's chip count against the master maximum
 * where needed. It then starts the matching CasinoController coroutine on GameCore, so that
 * coroutine's lifetime is tied to GameCore rather than to this panel.
 */
using UnityEngine;

public class CasinoTopAction : CommonUIAction
{
    [SerializeField]
    private GameObject messageButton;

    [SerializeField]
    private TopMessageAction topMessageAction;

    [SerializeField]
    private GameObject tradeButton;
    [SerializeField]
    private GameObject chipBuyButton;
    [SerializeField]
    private GameObject pokerButton;
    [SerializeField]
    private GameObject infoButton;

    [SerializeField]
    private UILabel chipValueLabel;
    [SerializeField]
    private UILabel chipAllValueLabel;

    public static GameObject Create(GameObject parent)
    {
        var go = GameView.CreateUIPanel<CasinoTopAction>("Casino/CasinoTop", parent, -1);
        var action = go.GetComponent<CasinoTopAction>();
        action.UpdateUI();
        // Listeners are added after the first UpdateUI, and the static event keeps referencing
        // this panel until OnDestroy removes them.
        MasterItemShopModel.callbackItemExecuteEnd.AddListener(action.UpdateInfo);
        MasterItemShopModel.callbackItemExecuteEnd.AddListener(action.UpdateHeader);
        return go;
    }

    void OnDestroy()
    {
        MasterItemShopModel.callbackItemExecuteEnd.RemoveListener(UpdateInfo);
        MasterItemShopModel.callbackItemExecuteEnd.RemoveListener(UpdateHeader);
    }

    ~CasinoTopAction()
    {
        MasterItemShopModel.callbackItemExecuteEnd.RemoveListener(UpdateInfo);
        MasterItemShopModel.callbackItemExecuteEnd.RemoveListener(UpdateHeader);
    }

    void UpdateUI()
    {
        UpdateButtons();
        UpdateInfo();
        UpdateBg();
    }

    /// <summary>
    /// Every button reference is optional: a null serialized field just leaves that button unwired.
    /// </summary>
    void UpdateButtons()
    {
        if (topMessageAction != null && messageButton != null)
        {
            GameView.UpdateButtonAction(messageButton, () => topMessageAction.ActionMessage("message/casino"));
        }

        if (chipBuyButton != null)
        {
            GameView.UpdateButtonAction(chipBuyButton, ActionChipBuy);
        }

        if (tradeButton != null)
        {
            GameView.UpdateButtonAction(tradeButton, ActionTrade);
        }

        if (pokerButton != null)
        {
            GameView.UpdateButtonAction(pokerButton, ActionPoker);
        }

        // The info button is hidden when this master define value is null or empty, so a missing
        // setting removes the button rather than wiring it.
        if (infoButton != null)
        {
            string url = MasterDefineModel.GetValueToString("INFO_CASINO_URL");
            if (CustomString.IsNullOrEmpty(url))
            {
                infoButton.SetActive(false);
            }
            else
            {
                GameView.UpdateButtonAction(infoButton, ActionInfo);
            }
        }
    }

    public void UpdateInfo()
    {
        if (chipValueLabel != null) { chipValueLabel.text = UserModel.myUser.casinoChip + string.Empty; }

        // The ChipAll node under BottomAnchor is hidden on every refresh, while both labels
        // receive the same casinoChip value.
        GameObject chipAllObj = CustomGameObject.FindChild(BottomAnchor, "BottomPanel/Info/ChipAll");
        if (chipAllObj != null) { chipAllObj.SetActive(false); }
        if (chipAllValueLabel != null) { chipAllValueLabel.text = UserModel.myUser.casinoChip + string.Empty; }
    }

    void UpdateBg()
    {
    }

    void ActionTrade()
    {
        GameCore.instance.StartCoroutine(GameCore.instance.LoadC<CasinoController>().CasinoMedalTrade());
    }

    void ActionChipBuy()
    {
        // At or above the cap the purchase flow is not started. With a cap of 100, holding exactly
        // 100 already shows the warning.
        if (UserModel.myUser.casinoChip >= MasterDefineModel.GetMaxCasinoChip()) {
            WarningAction.Create("確認", "カジノチップが最大です。\n景品と交換しましょう", 220);
            return;
        }
        GameCore.instance.StartCoroutine(GameCore.instance.LoadC<CasinoController>().CasinoChipTrade());
    }

    void ActionInfo()
    {
        GameCore.instance.StartCoroutine(GameCore.instance.LoadC<CasinoController>().Infomation());
    }

    void ActionPoker()
    {
        // Poker needs at least one chip and fewer than the cap. Both limits are checked before
        // CasinoPoker(false) starts.
        if (UserModel.myUser.casinoChip <= 0)
        {
            WarningAction.Create("確認", "チップがないので購入してください", 220);
            return;
        }
        if (UserModel.myUser.casinoChip >= MasterDefineModel.GetMaxCasinoChip())
        {
            WarningAction.Create("確認", "チップ数が最大です", 220); return;
        }
        GameCore.instance.StartCoroutine(GameCore.instance.LoadC<CasinoController>().CasinoPoker(false));
    }

    public override string GetTitleName() { return "カジノ"; }

    public override int GetFooterType() { return 0; }
}

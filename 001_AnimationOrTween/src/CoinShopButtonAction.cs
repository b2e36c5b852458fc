/*
 * Draws one exchange-shop entry and routes a tap to the shop controller's confirmation. Generate
 * returns null if the part cannot be created; otherwise it stores the shop record and runs
 * UpdateInfoUI. That method picks the icon from the record's reward kind, shows a price that turns
 * red when the player cannot pay, and adds a limited-time notice for sales ending within 30 days.
 * It also greys the whole entry when it cannot be bought. Action repeats the same purchase checks
 * before opening the confirmation, so tapping a grey entry does nothing.
 */
using UnityEngine;

public class CoinShopButtonAction : CommonObjectAction
{
    MasterItemShopModel shop;

    public static GameObject Generate (GameObject parent, MasterItemShopModel shop)
    {
        GameObject go = null;

        go = GameView.CreateParts ("Arena/ButtonTradeItem", parent);

        if (go == null)
        {
            return null;
        }

        CoinShopButtonAction script = CustomGameObject.AddComponentSafe<CoinShopButtonAction> (go);
        script.Setting (shop);
        script.UpdateUI ();
        return go;
    }

    private UISprite GoldIconSprite { get { return CustomGameObject.FindComponent<UISprite> (gameObject, "GoldIcon"); } }
    private UILabel GoldLabel { get { return CustomGameObject.FindComponent<UILabel> (gameObject, "Gold"); } }
    private UILabel NameLabel { get { return CustomGameObject.FindComponent<UILabel> (gameObject, "Name"); } }
    private UISprite IconSprite { get { return CustomGameObject.FindComponent<UISprite> (gameObject, "Icon"); } }
    private UILabel CountLabel { get { return CustomGameObject.FindComponent<UILabel> (gameObject, "Count"); } }
    private UISprite UnitSprite { get { return CustomGameObject.FindComponent<UISprite> (gameObject, "Unit"); } }
    private UILabel DetailLabel { get { return CustomGameObject.FindComponent<UILabel> (gameObject, "Detail"); } }
    private UISprite RankSprite { get { return CustomGameObject.FindComponent<UISprite> (gameObject, "Rank"); } }
    private UISprite ElementSprite { get { return CustomGameObject.FindComponent<UISprite> (gameObject, "Element"); } }
    private GameObject EndInfoObj { get { return CustomGameObject.FindChild (gameObject, "EndInfo"); } }
    private UILabel EndInfoLabel { get { return CustomGameObject.FindComponent<UILabel> (gameObject, "EndInfo/Text"); } }

    public void Setting (MasterItemShopModel shop)
    {
        this.shop = shop;
    }

    public override int margin { get { return 20; } }

    public override int topHideY { get { return 768; } }

    public void UpdateUI()
    {
        UpdateInfoUI ();
    }

    /// <summary>
    /// Returns an empty string unless the end time is in the future and less than 2,592,000 seconds
    /// (30 days) away. A sale ending in 10 days gets the notice; one ending in 40 days, or already
    /// past, does not.
    /// </summary>
    private string GetEndDateText(string end_time)
    {
        var s = string.Empty;

        var end = XDate.GetUnixTime(end_time);
        var left = end - XDate.NowUnixTime;

        if (left > 0 && left < 2592000)
        {
            s = "[ffff00]期間限定！ 残り" + XDate.GetTimeLeftText(end) + "[-]";
        }

        return s;
    }

    public void UpdateInfoUI()
     {
         var iconSprite = this.GoldIconSprite;

         shop.ChangeConsumeSprite (iconSprite);

         NameLabel.text = CustomString.ToBlack (shop.detail);

         var unitSprite = this.UnitSprite;

         // Reward kinds are checked in this order: gold, casino chip, unit, item. A record
         // matching none of them disables the icon sprite and blanks the count, while the unit
         // sprite keeps whatever active state it had.
         if (shop.isGold)
         {
             MasterItemModel.ChangeSprite(this.IconSprite, 46);
             CountLabel.text = "[000000](所持数 " + UserModel.myUser.gameMoney + ")[-]";
             IconSprite.gameObject.SetActive(true);
             unitSprite.gameObject.SetActive(false);
         }
         else if (shop.isCasinoChip)
         {
             MasterItemModel.ChangeSprite(this.IconSprite, 50);
             CountLabel.text = "[000000](所持数 " + UserModel.myUser.casinoChip + ")[-]";
             IconSprite.gameObject.SetActive(true);
             unitSprite.gameObject.SetActive(false);
         }
         else if (shop.masterUnit != null) 
         {
             shop.masterUnit.ChangeSprite(unitSprite, true);
             IconSprite.gameObject.SetActive(false);
             unitSprite.gameObject.SetActive(true);
             CountLabel.text = string.Empty;
         }
         else if (shop.masterItem != null)
         {
             shop.masterItem.ChangeSprite(this.IconSprite);
             CountLabel.text = "[000000](所持数 " + shop.masterItem.haveCount + ")[-]";
             IconSprite.gameObject.SetActive(true);
             unitSprite.gameObject.SetActive(false);
         }
         else
         {
             this.IconSprite.enabled = false;
             CountLabel.text = string.Empty;
         }

        // When checkConsume is false the price is wrapped in red NGUI color tags. The same flag
        // later greys the entry and makes Action return early.
        if (shop.checkConsume)
        {
            this.GoldLabel.text = shop.sellValue.ToString();
        }
        else
        {
            this.GoldLabel.text = "[FF0000]" + shop.sellValue.ToString() + "[-]";
        }

        // Only limited-stock entries show sellDetailLabel; unlimited ones clear it.
        if (!shop.isInfinite)
        {
            DetailLabel.text = shop.sellDetailLabel;
        }
        else
        {
            DetailLabel.text = string.Empty;
        }

        // The notice object is shown only when the end-date text is non-empty, and hidden
        // otherwise.
        if (GetEndDateText(shop.endDate) != string.Empty)
        {
            this.EndInfoObj.SetActive(true);
            this.EndInfoLabel.text = GetEndDateText(shop.endDate);
        }
        else
        {
            this.EndInfoObj.SetActive(false);
        }

        // Rank and element sprites prefer the unit over the item, matching the icon choice above.
        // With neither, the rank sprite name is blanked and the element object is hidden.
        if (shop.masterUnit != null)
        {
            RankSprite.spriteName = shop.masterUnit.rankSpriteName();
        }
        else if (shop.masterItem != null)
        {
            RankSprite.spriteName = shop.masterItem.rareSpriteName;
        }
        else
        {
            RankSprite.spriteName = string.Empty;
        }

        if (shop.masterUnit != null)
        {
            ElementSprite.spriteName = shop.masterUnit.elementSpriteName();
        }
        else if (shop.masterItem != null)
        {
            ElementSprite.spriteName = shop.masterItem.ElementSpriteName();
        }
        else
        {
            this.ElementSprite.gameObject.SetActive(false);
        }

        // Tint rules: if the player cannot pay, the entry is grey. If they can pay and stock is
        // unlimited, it is white. If they can pay and stock is limited, it is white only while
        // checkEnableSell holds.
        if (shop.checkConsume)
        {
            if (!shop.isInfinite)
            {
                if (shop.checkEnableSell)
                {
                    GameView.UpdateAllColor (gameObject, Color.white);
                }
                else
                {
                    GameView.UpdateAllColor (gameObject, Color.gray);
                }
            }
            else
            {
                GameView.UpdateAllColor (gameObject, Color.white);
            }
        }
        else
        {
            GameView.UpdateAllColor (gameObject, Color.gray);
        }

        GameView.UpdateButtonAction (gameObject, Action);
    }

    public void Action ()
    {
        if (!shop.checkConsume)
        {
            return;
        }

        // Both branches open the same confirmation; only limited-stock entries must also pass
        // checkEnableSell.
        if (!shop.isInfinite)
        {
            if (!shop.checkEnableSell)
            {
                return;
            }

            GameCore.instance.StartCoroutine (GameCore.instance.LoadC<CoinShopController>().Confirm (this.shop));
        }
        else
        {
            GameCore.instance.StartCoroutine(GameCore.instance.LoadC<CoinShopController>().Confirm(this.shop));
        }
    }
}

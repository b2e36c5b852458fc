/*
 * Builds one row of the gacha list from a prefab. Generate instantiates it, attaches this
 * component, stores the gacha and row index with Setting, then UpdateUI fills in the labels,
 * costs, icon and three buttons. Setting has to run before UpdateUI, because UpdateUI reads
 * infoGacha and line. infoGachaUi and height are not declared here and come from the base class.
 */
using System;
using UnityEngine;

public class GachaFormAction2 : BaseGachaFormAction {
  public static GameObject Generate(GameObject parent, InfoGachaModel infoGacha, int line) {
    GameObject obj = GameView.CreateParts("Gacha/GachaForm3", parent);
    obj.AddComponent<GachaFormAction2>();
    obj.GetComponent<GachaFormAction2>().Setting(infoGacha, line);
    obj.GetComponent<GachaFormAction2>().UpdateUI();
    return obj;
  }

  public void Setting(InfoGachaModel infoGacha, int line) {
    this.infoGacha = infoGacha;
    this.line = line;
  }

  public void UpdateUI() {
    // Rows stack downward by line: with height 100, line 2 sits at y = -2 * 140 = -280.
    CustomGameObject.SetPositionY(gameObject, (-line * (height + 40)));
    if (infoGachaUi.frameType == 1) {
      GameView.UpdateAllSprite(CustomGameObject.FindChild(gameObject, "TitleSplite"), "gacha_ttl_bg_1");
      GameView.UpdateAllSprite(gameObject, "bg_window_alpha100_gold");
    }
    CustomGameObject.FindChild(gameObject, "Title").GetComponent<UILabel>().text = infoGachaUi.title;
    CustomGameObject.FindChild(gameObject, "Detail").GetComponent<UILabel>().text = infoGachaUi.detail;
    // Shows how many of the gacha's currency item the user owns, followed by its unit name; for
    // example, 1200 owned gives "1200" plus GetIconCountName().
    CustomGameObject.FindChild(gameObject, "Have").GetComponent<UILabel>().text = string.Empty + UserItemModel.GetItemsCount(infoGacha.itemId).ToString() + infoGacha.GetIconCountName();
    CustomGameObject.FindChild(gameObject, "Button1/Label").GetComponent<UILabel>().text = "1回ガチャ";
    // The cost is wrapped in an NGUI color tag, and [-] closes the tag so the unit name keeps the
    // label's default color.
    CustomGameObject.FindChild(gameObject, "Button1/Consume/Num").GetComponent<UILabel>().text = "[ffff00]" + infoGacha.consume.ToString() + "[-]" + infoGacha.GetIconCountName();
    // When the cost or count check fails, this only recolors the button gray; its click action is
    // still bound further down.
    if (!infoGacha.checkConsume || !infoGacha.checkCount) {
      GameView.UpdateAllColor(CustomGameObject.FindChild(gameObject, "Button1"), UnityEngine.Color.gray, false);
    }
    CustomGameObject.FindChild(gameObject, "Button2").SetActive(infoGachaUi.showMultiBtn);
    CustomGameObject.FindChild(gameObject, "Button2/Label").GetComponent<UILabel>().text = "10連ガチャ";
    // The ten-pull cost is ten single costs, so consume 250 shows 2500.
    CustomGameObject.FindChild(gameObject, "Button2/Consume/Num").GetComponent<UILabel>().text = "[ffff00]" + (infoGacha.consume * 10).ToString() + "[-]" + infoGacha.GetIconCountName();
    if (!infoGacha.checkMultiConsume || !infoGacha.checkMultiCount) {
      GameView.UpdateAllColor(CustomGameObject.FindChild(gameObject, "Button2"), UnityEngine.Color.gray, false);
    }
    var itemModel = MasterItemModel.Find(x => x.id == infoGacha.itemId);
    MasterItemModel.ChangeSprite(CustomGameObject.FindChild(gameObject, "Sprite").GetComponent<UISprite>(), itemModel.imageId);
    GameView.UpdateButtonAction(CustomGameObject.FindChild(gameObject, "Button1"), ActionSingle, infoGacha);
    GameView.UpdateButtonAction(CustomGameObject.FindChild(gameObject, "Button2"), ActionMulti, infoGacha);
    // The detail button opens an in-game web view whose URL is the GACHA_DETAIL_URL master value
    // formatted with this gacha's id.
    GameView.UpdateButtonAction(CustomGameObject.FindChild(gameObject, "Button3"), () => {
      WebViewWindowAction.Create(GameCore.instance.Main, "ガチャ詳細", string.Empty
          , String.Format(MasterDefineModel.GetValueToString("GACHA_DETAIL_URL"), infoGacha.id.ToString()));
    });

    // Visibility is applied after the actions are bound, so Button2's earlier SetActive is
    // repeated here with the same value.
    CustomGameObject.FindChild(gameObject, "Button1").SetActive(infoGachaUi.showSingleBtn);
    CustomGameObject.FindChild(gameObject, "Button2").SetActive(infoGachaUi.showMultiBtn);
    CustomGameObject.FindChild(gameObject, "Button3").SetActive(infoGachaUi.showLineup);
    // Both consume icons are hidden, which leaves the unit name in the cost text as the only
    // currency marker.
    CustomGameObject.FindChild(gameObject, "Button1/Consume/Icon").SetActive(false);
    CustomGameObject.FindChild(gameObject, "Button2/Consume/Icon").SetActive(false);
  }
}

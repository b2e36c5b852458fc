/*
 * Builds the options menu panel from a prefab and adapts it to battle or non-battle use. Both
 * factory methods create the same panel and differ only in the flag passed to Init, which
 * refreshes the embedded option rows, binds the close button and then blanks or hides parts of the
 * front panel by context.
 */
using UnityEngine;

public class OptionSettingMenuWindow : CommonAction {

  public static GameObject CreateBattle(GameObject parent) {

    var obj = GameView.CreateUIPanel<OptionSettingMenuWindow>("Menu/OptionSettingMenu", parent);
    var act = obj.GetComponent<OptionSettingMenuWindow>();
    // Battle context keeps the separator, button and label, only blanking the label text in some
    // battle types.
    act.Init(true);
    return obj;
  }
  public static GameObject Create(GameObject parent) {

    var obj = GameView.CreateUIPanel<OptionSettingMenuWindow>("Menu/OptionSettingMenu", parent);
    var act = obj.GetComponent<OptionSettingMenuWindow>();
    act.Init(false);
    return obj;
  }

  protected GameObject MenuFrontPanel {
    get{ return CustomGameObject.FindChild(gameObject, "FrontPanel"); }
  }

  protected GameObject MenuBackPanel {
    get{ return CustomGameObject.FindChild(gameObject, "BackPanel"); }
  }

  private void Init(bool isBattle){

    CustomGameObject.FindChild(MenuFrontPanel,"Options").GetComponent<OptionSettingAction>().UpdateUI();
    GameView.UpdateButtonAction(CustomGameObject.FindChild(MenuFrontPanel,"Header/Close"), ActionMenuClose);
    if (isBattle) {
      // The co-op check and the rank, rank-up and challenge check are independent, so either one
      // alone empties the label text.
      if (UserModel.myUser.isCoop) {
        // マルチ戦闘の場合はリタイアボタンを無くすので戻る
        CustomGameObject.FindChild(MenuFrontPanel, "Label").GetComponent<UILabel>().text = string.Empty;
      }
      // ランク戦闘の場合はリタイアボタンを無くすので戻る
      if (UserModel.myUser.isRankBattle || UserModel.myUser.isRankUpBattle || UserModel.myUser.isChallengeBattle) {
        CustomGameObject.FindChild(MenuFrontPanel, "Label").GetComponent<UILabel>().text = string.Empty;
      }


    } else {
      // ラベル文を消す
      CustomGameObject.FindChild(MenuFrontPanel,"hr").SetActive(false);
      // Outside battle the separator, the extra button and its label are hidden outright instead
      // of blanked.
      CustomGameObject.FindChild(MenuFrontPanel,"Button").SetActive(false);
      CustomGameObject.FindChild(MenuFrontPanel,"Label").SetActive(false);

    }

    // 戦闘演出機能は削除
    var option4 = CustomGameObject.FindChild(MenuFrontPanel, "Options/Option3");
    // The Option3 row, the effect toggle, is hidden in every context; the null check lets a prefab
    // without that row pass.
    if (option4 != null) {
      option4.SetActive(false);
    }
  }



  /// <summary>
  /// Menuを閉じるボタンが押された時
  /// </summary>
  public void ActionMenuClose() {
    // Closing destroys the whole window object, including the option rows inside it.
    Destroy(gameObject);
  }
}

/*
 * Drives a settings panel of option rows, each a child holding a Title label and a Button whose
 * Label names the state a press will switch to. Every Update method reads one flag from the
 * current user model or the GameManager singleton, writes both labels and binds the row's button
 * to its matching Action method. Every Action method flips or advances that flag and then calls
 * its Update method again, so the row redraws from the new value. UpdateUI refreshes all rows in
 * one pass, and debug rows are only touched when GameDefine.is_develop is set.
 */
using UnityEngine;


/// <summary>
/// オプションボタン
/// </summary>
public class OptionSettingAction : MonoBehaviour {

  /// <summary>
  /// Each row accessor repeats a child lookup by name on every get and caches nothing, so the rows
  /// must exist under this object with exactly these names whenever an Update method runs.
  /// </summary>
  private GameObject Option1 {
    get{ return CustomGameObject.FindChild(gameObject, "Option1"); }
  }
  private GameObject Option2 {
    get{ return CustomGameObject.FindChild(gameObject, "Option2"); }
  }
  private GameObject Option3 {
    get{ return CustomGameObject.FindChild(gameObject, "Option3"); }
  }
  private GameObject Option4 {
    get{ return CustomGameObject.FindChild(gameObject, "Option4"); }
  }
  private GameObject DebugOption {
    get{ return CustomGameObject.FindChild(gameObject, "OptionDebug1"); }
  }
  private GameObject DebugOption2 {
    get{ return CustomGameObject.FindChild(gameObject, "OptionDebug2"); }
  }
  private GameObject DebugOption3 {
    get{ return CustomGameObject.FindChild(gameObject, "OptionDebug3"); }
  }
  private GameObject DebugOption4 {
    get{ return CustomGameObject.FindChild(gameObject, "OptionDebug4"); }
  }
  private GameObject DebugOption5 {
    get{ return CustomGameObject.FindChild(gameObject, "OptionDebug5"); }
  }
  private GameObject DebugOption6 {
    get{ return CustomGameObject.FindChild(gameObject, "OptionDebug6"); }
  }
  private GameObject DebugOption7 {
    get{ return CustomGameObject.FindChild(gameObject, "OptionDebug7"); }
  }

  /// <summary>
  /// UI更新&初期化
  /// </summary>
  public void UpdateUI() {
    // The calls do not depend on each other; UpdateDebug returns at once outside development
    // builds, leaving only the four regular rows refreshed.
    UpdateBGM();
    UpdateSE();
    UpdateEffect();
    UpdateSpeed();
    UpdateDebug();
  }

  public void UpdateBGM() {
    var option1 = Option1;
    // optionBgmOff acts as an off flag: zero or below reads as ON, anything above reads as OFF,
    // and the button text shows the opposite state.
    var title = UserModel.myUser.optionBgmOff <= 0 ? "BGM 設定:ON" : "BGM 設定:OFF";
    var button = UserModel.myUser.optionBgmOff <= 0 ? "OFFにする" : "ONにする";
    CustomGameObject.FindChild(option1, "Title").GetComponent<UILabel>().text = title;
    CustomGameObject.FindChild(option1, "Button/Label").GetComponent<UILabel>().text = button;
    // The button is bound to ActionBGM on each refresh, and ActionBGM ends by calling back here,
    // so press and redraw form one loop.
    GameView.UpdateButtonAction(CustomGameObject.FindChild(option1, "Button"), ActionBGM);
  }

  #region BGM
  /// <summary>
  /// BGMボタンを押したとき
  /// </summary>
  public void ActionBGM() {
    // Toggles to exactly 0 or 1: any value of 1 or more becomes 0 and anything lower, negatives
    // included, becomes 1, so a stored 5 turns into 0 (ON) after one press.
    var setting = UserModel.myUser.optionBgmOff >= 1 ? 0 : 1;

    UserModel.myUser.optionBgmOff = setting;
    // OFF maps to volume 0 and ON to full volume 1.0; the sound manager is updated before the
    // labels are redrawn.
    float volume = setting <= 0 ? 1.0f : 0;
    SoundManager.Instance.SetBgmVolume(volume);
    UpdateBGM();
  }
  #endregion BGM

  public void UpdateSE() {
    var option2 = Option2;
    var title = UserModel.myUser.optionSeOff <= 0 ? "SE 設定:ON" : "SE 設定:OFF";
    var button = UserModel.myUser.optionSeOff <= 0 ? "OFFにする" : "ONにする";
    CustomGameObject.FindChild(option2, "Title").GetComponent<UILabel>().text = title;
    CustomGameObject.FindChild(option2, "Button/Label").GetComponent<UILabel>().text = button;
    GameView.UpdateButtonAction(CustomGameObject.FindChild(option2, "Button"), ActionSE);
  }

  #region SE
  /// <summary>
  /// SEボタンを押したとき
  /// </summary>
  public void ActionSE() {
    // Same 0/1 toggle as the BGM row, applied to the SE flag and the SE volume.
    var setting = UserModel.myUser.optionSeOff >= 1 ? 0 : 1;

    UserModel.myUser.optionSeOff = setting;
    float volume = setting <= 0 ? 1.0f : 0;
    SoundManager.Instance.SetSeVolume(volume);
    UpdateSE();
  }
  #endregion SE

  public void UpdateEffect() {
    var option3 = Option3;
    var title = UserModel.myUser.optionEffectOff <= 0 ? "戦闘演出 設定:ON" : "戦闘演出 設定:OFF";
    var button = UserModel.myUser.optionEffectOff <= 0 ? "OFFにする" : "ONにする";
    CustomGameObject.FindChild(option3, "Title").GetComponent<UILabel>().text = title;
    CustomGameObject.FindChild(option3, "Button/Label").GetComponent<UILabel>().text = button;
    GameView.UpdateButtonAction(CustomGameObject.FindChild(option3, "Button"), ActionEffect);
  }
  #region Effect
  /// <summary>
  /// Effectボタンを押したとき
  /// </summary>
  public void ActionEffect() {
    // Only the stored flag changes here; unlike the sound rows, no other system is told about the
    // new value.
    UserModel.myUser.optionEffectOff = UserModel.myUser.optionEffectOff >= 1 ? 0 : 1;
    UpdateEffect();
  }
  #endregion Effect

  public void UpdateSpeed() {
    var option4 = Option4;

    // Speed names indexed 0, 1, 2; both optionSpdOption and the value from optionSpdOptionNext are
    // used directly as indexes, so each must stay within 0 to 2. Example: stored 1 and next 2 give
    // the title with 普通 and the button with 速い.
    var name = new string[] { "遅い", "普通", "速い", };
    var selectIndex = UserModel.myUser.optionSpdOption;
    var nextIndex = UserModel.myUser.optionSpdOptionNext();
    var title = "戦闘スピード:" + name[selectIndex];
    var button = name[nextIndex] + "にする";
    CustomGameObject.FindChild(option4, "Title").GetComponent<UILabel>().text = title;
    CustomGameObject.FindChild(option4, "Button/Label").GetComponent<UILabel>().text = button;
    GameView.UpdateButtonAction(CustomGameObject.FindChild(option4, "Button"), ActionSpeed);
  }
  #region Speed
  /// <summary>
  /// Speedボタンを押したとき
  /// </summary>
  public void ActionSpeed() {
    // Adds 1 to the stored speed; the following UpdateSpeed indexes the three-name array with it,
    // so any wrapping back into 0 to 2 has to happen inside the optionSpdOption property.
    UserModel.myUser.optionSpdOption += 1;
    UpdateSpeed();
  }
  #endregion Speed
  #region Debug
  public void UpdateDebug() {
    // Outside development builds the debug rows are left exactly as the prefab has them.
    if (!GameDefine.is_develop)return;
    // The first debug row is hidden, yet its label and button are still set below.
    DebugOption.SetActive(false);
    string title = "デバッグ_OFF\nAuto&SPEEDMAX";
    // This flag lives on the user model as an int, while the six debug toggles that follow are
    // bools on the GameManager singleton.
    int select0 = UserModel.myUser.debugOptionAutoSpeed;
    if (select0 > 0) {
      title = "デバッグ_ON\nAuto&SPEEDMAX";
    }
    CustomGameObject.FindComponent<UILabel>(DebugOption ,"Button/Label").text = title;
    GameView.UpdateButtonAction(CustomGameObject.FindChild(DebugOption, "Button"), Debug1Action);


    // Rows 2 to 7 share one pattern: show the row, choose the ON or OFF caption from one
    // GameManager bool, and bind the matching DebugNAction.
    DebugOption2.SetActive(true);
    title = "OFF\nダメージSP回復";
    if (SingletonMonoBehaviour<GameManager>.Instance.isDamageHealSp) {
      title = "ON\nダメージSP回復";
    }
    CustomGameObject.FindComponent<UILabel>(DebugOption2,"Button/Label").text = title;
    GameView.UpdateButtonAction(CustomGameObject.FindChild(DebugOption2, "Button"), Debug2Action);

    DebugOption3.SetActive(true);
    title = "OFF\nバトル開始SPMAX";
    if (SingletonMonoBehaviour<GameManager>.Instance.isBattleStartSpMax) {
      title = "ON\nバトル開始SPMAX";
    }
    CustomGameObject.FindComponent<UILabel>(DebugOption3,"Button/Label").text = title;
    GameView.UpdateButtonAction(CustomGameObject.FindChild(DebugOption3, "Button"), Debug3Action);

    DebugOption4.SetActive(true);
    title = "OFF\n 敵倒したらSP回復";
    if (SingletonMonoBehaviour<GameManager>.Instance.isEnemyDeadHealSp) {
      title = "ON\n 敵倒したらSP回復";
    }
    CustomGameObject.FindComponent<UILabel>(DebugOption4,"Button/Label").text = title;
    GameView.UpdateButtonAction(CustomGameObject.FindChild(DebugOption4, "Button"), Debug4Action);

    DebugOption5.SetActive(true);
    title = "OFF\n 行動非同期";
    if (SingletonMonoBehaviour<GameManager>.Instance.isNonAttacEffectkWait) {
      title = "ON\n 行動非同期";
    }
    CustomGameObject.FindComponent<UILabel>(DebugOption5,"Button/Label").text = title;
    GameView.UpdateButtonAction(CustomGameObject.FindChild(DebugOption5, "Button"), Debug5Action);


    DebugOption6.SetActive(true);
    title = "OFF\n フェーズ倍速反映";
    if (SingletonMonoBehaviour<GameManager>.Instance.isPhaseEnableSpeed) {
      title = "ON\n フェーズ倍速反映";
    }
    CustomGameObject.FindComponent<UILabel>(DebugOption6,"Button/Label").text = title;
    GameView.UpdateButtonAction(CustomGameObject.FindChild(DebugOption6, "Button"), Debug6Action);

    DebugOption7.SetActive(true);
    title = "OFF\n SP0バルーン表示";
    if (SingletonMonoBehaviour<GameManager>.Instance.isSp0BalloonShow) {
      title = "ON\n SP0バルーン表示";
    }
    CustomGameObject.FindComponent<UILabel>(DebugOption7,"Button/Label").text = title;
    GameView.UpdateButtonAction(CustomGameObject.FindChild(DebugOption7, "Button"), Debug7Action);
  }
  public void Debug1Action(){
    // Same 0/1 toggle as the sound options, then every debug row is redrawn.
    UserModel.myUser.debugOptionAutoSpeed = UserModel.myUser.debugOptionAutoSpeed >= 1 ? 0 : 1;
    UpdateDebug();
  }
  public void Debug2Action(){
    // Each debug action negates one GameManager bool and redraws all debug rows, not just the one
    // pressed.
    SingletonMonoBehaviour<GameManager>.Instance.isDamageHealSp = ! SingletonMonoBehaviour<GameManager>.Instance.isDamageHealSp;
    UpdateDebug();
  }
  public void Debug3Action(){
    SingletonMonoBehaviour<GameManager>.Instance.isBattleStartSpMax = ! SingletonMonoBehaviour<GameManager>.Instance.isBattleStartSpMax;
    UpdateDebug();
  }
  public void Debug4Action(){
    SingletonMonoBehaviour<GameManager>.Instance.isEnemyDeadHealSp = ! SingletonMonoBehaviour<GameManager>.Instance.isEnemyDeadHealSp;
    UpdateDebug();
  }
  public void Debug5Action(){
    SingletonMonoBehaviour<GameManager>.Instance.isNonAttacEffectkWait = ! SingletonMonoBehaviour<GameManager>.Instance.isNonAttacEffectkWait;
    UpdateDebug();
  }
  public void Debug6Action(){
    SingletonMonoBehaviour<GameManager>.Instance.isPhaseEnableSpeed = ! SingletonMonoBehaviour<GameManager>.Instance.isPhaseEnableSpeed;
    UpdateDebug();
  }
  public void Debug7Action(){
    SingletonMonoBehaviour<GameManager>.Instance.isSp0BalloonShow = ! SingletonMonoBehaviour<GameManager>.Instance.isSp0BalloonShow;
    UpdateDebug();
  }
  #endregion Debug
}

/*
 * Builds and runs the user info window. The static factory creates the panel prefab under the main
 * view, attaches this component, fills the labels from the current user's model and wires the
 * rename button. The rename action reads the shared temporary string. In development mode, fixed
 * keywords start debug coroutines; any other text starts the rename confirmation coroutine.
 */
using UnityEngine;

public class UserInfoWindowAction : CommonWindowAction
{
    public static GameObject Create(int depth)
    {
        GameObject Window;
        Window = GameView.CreatePanel("Window/UserInfoWindow", GameCore.instance.Main, depth);
        Window.AddComponent<UserInfoWindowAction>();
        // The inner panel is drawn one level above the window, e.g. window depth 10 gives panel
        // depth 11.
        Window.GetComponent<UserInfoWindowAction>().MainPanel.GetComponent<UIPanel>().depth = depth + 1;
        Window.GetComponent<UserInfoWindowAction>().UpdateUI();
        // callbackNG is set to ActionClose, so that callback closes this window.
        Window.GetComponent<UserInfoWindowAction>().callbackNG = Window.GetComponent<UserInfoWindowAction>().ActionClose;
        Window.GetComponent<UserInfoWindowAction>().UpdateConfirmButton();
        Window.GetComponent<UserInfoWindowAction>().PlayWindow();
        return Window;
    }



    /// <summary>
    /// These children are looked up again on each access, not cached.
    /// </summary>
    GameObject needExpTitle { get { return CustomGameObject.FindChild(Window , "NextExpTitle"); } }
    GameObject needExpLabel { get { return CustomGameObject.FindChild(Window , "NextExpValue"); } }
    
    public void UpdateUI() {
        // Labels are filled once here, so UpdateUI must be called again to show changed user data.
        SettingTitle("ID：" + UserModel.myUser.gameId + "　グループ：" + UserModel.myUser.guerrillaGroup(UserModel.myUser.userId));
        CustomGameObject.FindChild(Window , "RankValue").GetComponent<UILabel>().text = UserModel.myUser.level + string.Empty;

        if (UserModel.myUser.isMaxLv) {
            needExpTitle.GetComponent<UILabel>().text = "最高ランクです";
        } else {
            // Shows the experience still needed, e.g. needExp 500 and exp 320 give 180.
            needExpTitle.GetComponent<UILabel>().text = "(次のランクアップまで " + (UserModel.myUser.needExp - UserModel.myUser.exp) + ")";
        }
        
        CustomGameObject.FindChild(Window , "BattleRankValue").GetComponent<UILabel>().text = UserModel.myUser.arenaBattleRank + string.Empty;
        
        GameView.UpdateButtonAction(CustomGameObject.FindChild(Window , "Input/Button") , ActionRename , 1);
    }

    public void ActionRename() {
        // Empty input does nothing and sends no rename request.
        if (GameValue.tempString == string.Empty) {
            return;
        }

        if (GameDefine.is_develop) {
            if (GameValue.tempString == "D_LANCER") {
                GameCore.instance.StartCoroutine(GameCore.instance.LoadC<DebugController>().UnitEdit());
            }else if (GameValue.tempString == "D_FIGHTER") {
                GameCore.instance.StartCoroutine(GameCore.instance.LoadC<DebugController>().EffectEdit());
            }else if (GameValue.tempString == "D_BARD") {
                GameCore.instance.StartCoroutine(GameCore.instance.LoadC<DebugController>().PlaySound());
            }else if (GameValue.tempString == "D_BISHOP" || GameValue.tempString == "d_bishop") {
                GameCore.instance.StartCoroutine(GameCore.instance.LoadC<DebugController>().QuestResult());
            }else if (GameValue.tempString == "D_SUMMONER" || GameValue.tempString == "d_summoner") {
                GameCore.instance.StartCoroutine(GameCore.instance.LoadC<DebugController>().GachaExecute());
            }else if (GameValue.tempString == "D_MAGICIAN" || GameValue.tempString == "d_magician") {
                GameCore.instance.StartCoroutine(GameCore.instance.LoadC<DebugController>().ComposeExecute());
            }else if (GameValue.tempString == "D_SORCERER" || GameValue.tempString == "d_sorcerer") {
                GameCore.instance.StartCoroutine(GameCore.instance.LoadC<DebugController>().EvolutionExecute());
            }else{
                GameCore.instance.StartCoroutine(GameCore.instance.LoadC<UserController>().RenameConfirm());
            }
        } else {
            // Outside development mode, every non-empty entry goes to rename confirmation.
            GameCore.instance.StartCoroutine(GameCore.instance.LoadC<UserController>().RenameConfirm());
        }
    }
}

/*
 * Shows a popup with one login-bonus reward: its name, its icon and the user's total login count.
 * Create returns null and builds nothing when the reward is null. Otherwise it sets the inner
 * panel one depth above the outer one, then runs Init, UpdateUI and PlayWindow.
 */
using UnityEngine;

public class LoginBonusInfoWindowAction : CommonWindowAction {

    /// <summary>
    /// 生成
    /// </summary>
    public static GameObject Create(GameObject parent, int depth, GameRewardModel reward) {

        if (reward == null) return null;

        GameObject obj = GameView.CreatePanel("Window/LoginBonusPopWindow", parent, depth);
        LoginBonusInfoWindowAction comp = CustomGameObject.AddComponentSafe<LoginBonusInfoWindowAction>(obj);

		UIPanel panel = comp.MainPanel.GetComponent<UIPanel>();
		panel.depth = depth + 1;

        comp.Init();
        comp.UpdateUI(reward);
        comp.PlayWindow();
        return obj;
    }
    
    /// <summary>
    /// タイトル
    /// </summary>
	protected override string title
	{
        get { return "ログインボーナス"; }
	}
	
    /// <summary>
    /// NGボタンの表示
    /// </summary>
    protected override string buttonTextNG {
        get { return "閉じる"; }
    }
	
	public void UpdateUI(GameRewardModel reward) {

        GameObject window = Window;

        // Detail shows the reward name. Detail3 shows the total login count wrapped in a red
        // colour tag.
        CustomGameObject.FindChild(window, "Detail").GetComponent<UILabel>().text = reward.displayName;
        CustomGameObject.FindChild(window, "Detail3").GetComponent<UILabel>().text = "（通算ログイン[FF0000] "+UserModel.myUser.loginReadCount+" [-]日目）";
        UISprite icon = CustomGameObject.FindChild(window, "Icon").GetComponent<UISprite>();
        reward.ChangeIconSprite(icon);
	}
	
}

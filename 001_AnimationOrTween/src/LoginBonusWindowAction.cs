/*
 * Shows the login-bonus calendar: one frame per day holding a reward icon and amount, with stamps
 * on past days and an animated stamp on today. GetLoginDate turns the total login count into a
 * zero-based day within the bonus cycle, and both UpdateBonusIcon and UpdateBonusLabel use it.
 * SetItemIcon marks today's frame in openStamp, and ActionOpenWindow later plays that stamp's
 * tween. When the tween finishes, a LoginBonusInfoWindowAction popup opens for today's reward. The
 * close button does nothing until ActionOpenWindow has run.
 */
using System.Collections.Generic;

using UnityEngine;

/// <summary>
/// ログインボーナスのアクション
/// </summary>
public class LoginBonusWindowAction : CommonWindowAction {

	/// <summary>
	/// 報酬リスト
	/// </summary>
	private List<GameRewardModel> rewards;

	/// <summary>
	/// 各日の枠
	/// </summary>
	[SerializeField]
	GameObject[] bonusObjects;

	/// <summary>
	/// 詳細ラベル
	/// </summary>
	[SerializeField]
	UILabel detailLabel;
	
    /// <summary>
    /// 特殊枠
    /// </summary>
    [SerializeField]
    GameObject special;

    /// <summary>
    /// 生成
    /// </summary>
    public static GameObject Create(int depth, List<GameRewardModel> rewardList) {

        GameObject obj = GameView.CreateUIPanel<LoginBonusWindowAction>("Window/LoginBonusWindow", GameCore.instance.Main, depth);
        LoginBonusWindowAction comp = CustomGameObject.AddComponentSafe<LoginBonusWindowAction>(obj);
		// The rewards must be assigned before UpdateUI, which reads them by index.
		comp.rewards = rewardList;

		UIPanel panel = comp.MainPanel.GetComponent<UIPanel>();
		panel.depth = depth + 1;

        comp.Init();
        comp.UpdateUI();

        comp.PlayWindow();
        return obj;
    }

    /// <summary>
    /// 経過日数の取得
    /// </summary>
    /// <returns></returns>
    private int GetLoginDate() {

		// The zero-based day in the cycle is (total logins − 1) mod the cycle length. For example,
		// 8 logins with a 7-day cycle gives 7 % 7 = 0, the first day of a new cycle.
		int date = UserModel.myUser.loginTotalCount - 1;
        int loginDate = date % MasterDefineModel.GetLoginBonusIntervalCount();

        return loginDate;
    }

    /// <summary>
    /// UI更新
    /// </summary>
    public void UpdateUI() {
        UpdateBonusIcon();
        UpdateBonusLabel();
    }	
    /// <summary>
    /// アイコン更新
    /// </summary>
    private void UpdateBonusIcon() {

        if (bonusObjects == null) return;
		int loginDate = GetLoginDate();
		int length = bonusObjects.Length;
		// The loop follows the number of frames and reads rewards[i], so rewards needs at least as
		// many entries as bonusObjects.
		for ( int i = 0; i < length; i++ ) {
			GameObject obj = bonusObjects[i];
			GameRewardModel reward = rewards[i];

			SetItemIcon(reward, obj, i, loginDate);
		}
    }

	/// <summary>
	/// アイテムのアイコン設定
	/// </summary>
	private void SetItemIcon( GameRewardModel reward, GameObject obj, int i, int nowDate ) {
		// 存在しない
		if (obj == null || reward == null) return;

		UILabel valueLabel = CustomGameObject.FindComponent<UILabel>(obj, "Value");
		valueLabel.text = "x" + reward.value;

		ItemIconAction.Create(CustomGameObject.FindChild(obj, "ItemIconPos"), reward, false);

    	// Earlier days get their stamp shown already finished, because the tween's start scale is
    	// set to its end scale. Only the first frame found for today is stored for the open
    	// animation.
    	if (i <= nowDate) {
			GameObject stamp = CustomGameObject.FindChild(obj,"Stamp");

			if (stamp != null)
			{
				// スタンプ演出
				if(i != nowDate)
				{
					TweenScale scale = stamp.GetComponent<TweenScale>();
					scale.from = scale.to;
					stamp.SetActive(true);
				}
				else if (openStamp == null)
				{
					openStamp = stamp;
					openReward = reward;
				}
			}
		}
	}

    /// <summary>
    /// 詳細表示を更新
    /// </summary>
    private void UpdateBonusLabel() {

        if (detailLabel == null) return;

        string detail = string.Empty;
        
		int date = GetLoginDate();

        // The days left are the cycle length − day − 1. For example, with a 7-day cycle, day 6
        // gives 0 and shows "obtained", and day 2 gives 4 days to go.
        int rest = MasterDefineModel.GetLoginBonusIntervalCount() - date;
		
		rest--;

        if ( rewards != null ) {
        	// The last reward in the list is shown in the special frame. It is passed as day 0 of
        	// 0, so it takes openStamp only if UpdateBonusIcon did not already set it, which is
        	// why icons are updated first.
        	GameRewardModel reward = CustomList.GetLast(rewards);
        	detail = reward.displayName;
        	if (special != null) {
        		SetItemIcon(reward, special, 0, 0);
        	}
        }
		if ( rest == 0 ) {
			detail += "\n獲得しました！";
		}
		else {
			detail += "\n獲得まであと "+rest+" 日！";
		}

        detailLabel.text = detail;
    }

	private GameObject openStamp;
	
		
	private GameRewardModel openReward;
	
	
	

	/// <summary>
	/// ウィンドウを開いた時の処理
	/// </summary>
	public override void ActionOpenWindow()
	{
		// Today's stamp is activated here so its TweenScale plays. The info popup is opened by the
		// tween's finish callback, not directly.
		if(openStamp != null)
		{
            openStamp.SetActive(true);

			TweenScale ts = openStamp.GetComponent<TweenScale>();
			if(ts != null)
			{
	            ts.AddOnFinished(new EventDelegate.Callback(BonusTweenEnd));
			}
			
		}
		
		// This is set even when there is no stamp to animate, so the window can still be closed.
		animEnd = true;
		
	}

	private bool animEnd = false;

	/// <summary>
	/// キャンセルボタンを押された時の処理
	/// </summary>
	public override void ActionNG()
	{
        if( animEnd == false )
        {
            return;
        }

		ActionClose();
	}
	
	/// <summary>
	/// スタンプtween終了時
	/// </summary>
	void BonusTweenEnd()
	{ 
		// The popup uses a fixed depth of 400 under the main object. It gets null, and therefore
		// builds nothing, if no reward was stored for today.
		LoginBonusInfoWindowAction.Create(GameCore.instance.Main, 400, openReward);
	}

    /// <summary>
    /// NGボタンの表示
    /// </summary>
    protected override string buttonTextNG
    {
        get { return "閉じる"; }
    }

    /// <summary>
    /// タイトル
    /// </summary>
	protected override string title
	{
        get { return "ログインボーナス！"; }
	}


}

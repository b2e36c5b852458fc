/*
 * Builds the event world list from MasterWorldModel.GetShowsForEvent(), with one EventButtonAction
 * banner per world named "List" plus its position. After each banner is made, its Time label gets
 * a countdown from GetTimeText, and the label's background is shown when that text is not empty.
 * Guerrilla worlds with no slot running now are tinted gray. Action and the overridden getters tie
 * the screen's header to the normal world list.
 */
using UnityEngine;
using System.Collections.Generic;

public class WorldEventListAction : CommonUIAction {
	public static GameObject Create(GameObject parent, int depth)
	{
        GameObject obj = GameView.CreateUIPanel<WorldEventListAction>("World/WorldList_New",parent, -1);
        WorldEventListAction action = obj.GetComponent<WorldEventListAction>();
		action.InitDepth();
		
		action.UpdateUI();
	    
	    action.SettingScroll();

		return obj;
	}

	//開いているワールドの一覧を取得
	List<MasterWorldModel> opens
    {
        get
        {
            return MasterWorldModel.GetShowsForEvent();
        }
    }
	//ワールドの総数を取得
	private int count {get{ return opens.Count;}}

    public void UpdateUI()
	{
		this.UpdateListUI ();
	}
	
	public void Action()
    {
        GameCore.instance.StartCoroutine(GameCore.instance.LoadC<WorldController>().NormalWorld());
	}

    public string GetTimeLeftText(int end_time)
    {
        return XDate.GetTimeLeftText(end_time);
    }

    public string GetTimeText(MasterWorldModel master_world)
    {
        UserModel user = UserModel.myUser;
        int condition_type = master_world.conditionType;//開催条件
        if (condition_type == (int)MasterWorldModel.CONDITION_TYPE.IS_EVENT)
        {
            // Event worlds count down to their end date.
            return "残り" + GetTimeLeftText(XDate.GetUnixTime(master_world.endDate));
        }
        if (condition_type == (int)MasterWorldModel.CONDITION_TYPE.IS_DAILY)
        {
            // Daily worlds count down to 23:59:59 of today's date, built as a date string and
            // parsed back into Unix time.
            return "残り" + GetTimeLeftText(XDate.GetUnixTime(XDate.NowDate.ToShortDateString() + " 23:59:59"));
        }
        if (condition_type == (int)MasterWorldModel.CONDITION_TYPE.IS_GUERRILLA || condition_type == (int)MasterWorldModel.CONDITION_TYPE.IS_GUERRILLA_EX)
        {
            //開催枠番号取得。
            int no = user.GetNowGuerrillaNo(condition_type, master_world.extendValue);
            if (no > 0)
            {
                // The running slot ends extendValue times 60 after its start time; with
                // extendValue 30, 1800 is added to the start's Unix time.
                return "残り" + GetTimeLeftText(
                    XDate.GetUnixTime(user.GetGuerrillaStartTime(condition_type, no,0))+ (master_world.extendValue * 60)
                    );
            }
            else
            {
                // When no later slot is left today the text says today's sessions are over;
                // otherwise it counts down to the next slot's start.
                if(user.nearGuerrillaNo(condition_type) <= 0) return "本日分は終了";
                return "" + GetTimeLeftText(XDate.GetUnixTime(user.GetGuerrillaStartTime(condition_type, user.nearGuerrillaNo(condition_type),0)))+"後に開始";
            }
        }

        // Other condition types get no time text, which leaves the Time background hidden.
        return string.Empty;
    }

	//バナーボタンを生成
	private void UpdateListUI()
	{
        for (int i = 0; i < count; i++)
        {
            MasterWorldModel md = opens[i];
            GameObject o = EventButtonAction.Generate(Objects, md, i);
            o.name = "List" + i;
            string time = GetTimeText(md);
            // Overwrites the Time label that EventButtonAction.UpdateUI cleared.
            CustomGameObject.FindChild(o, "Time").GetComponent<UILabel>().text = time;
            if (CustomString.IsNullOrEmpty(time)==false) {
        CustomGameObject.FindChild(o, "Time/Bg").SetActive(true);
      }

            // Both guerrilla kinds are grayed out when GetNowGuerrillaNo reports no slot running,
            // the same case in which EventButtonAction.Action shows a timetable instead of opening
            // the world.
            if (UserModel.myUser.GetNowGuerrillaNo(md.conditionType, md.extendValue) <= 0 && md.conditionType == (int)MasterWorldModel.CONDITION_TYPE.IS_GUERRILLA) GameView.UpdateAllColor(o, Color.gray, false);
            if (UserModel.myUser.GetNowGuerrillaNo(md.conditionType, md.extendValue) <= 0 && md.conditionType == (int)MasterWorldModel.CONDITION_TYPE.IS_GUERRILLA_EX) GameView.UpdateAllColor(o, Color.gray, false);

            // EndPos ends at the last banner's endPos.
            CustomGameObject.SetPositionY(CustomGameObject.FindChild(ScrollPanel, "EndPos"), o.GetComponent<EventButtonAction>().endPos);
        }
    }
	
	//DragScrollの調整
	private void UpdateBg()
	{
        CustomGameObject.FindChild(this.gameObject, "Bg1").GetComponent<UIDragScrollView>().scrollView = this.scrollView;
    }

    public override string GetTitleName()
    {
        return "ワールド選択";
    }

    public override string GetActiveTrueName()
    {
        return "Normal";
    }
}

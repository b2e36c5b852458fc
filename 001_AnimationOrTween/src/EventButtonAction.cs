/*
 * Drives one event world banner in the event world list. Generate instantiates the prefab,
 * attaches this component and stores the world and its row number, then draws it. UpdateUI places
 * the banner by row, applies the world's banner sprite and campaign label, and wires taps to
 * Action. Action opens the world's dungeon list unless the world is a guerrilla type with no slot
 * running, in which case it shows a timetable instead.
 */
using UnityEngine;

public class EventButtonAction : CommonObjectAction {
    //ワールドのマスターデータ
    private MasterWorldModel masterWorld;
	
	public static GameObject Generate(GameObject parent, MasterWorldModel masterWorld, int line){
		GameObject obj = GameView.CreateParts("World/ButtonEvent", parent);  
		obj.AddComponent<EventButtonAction>();
		obj.GetComponent<EventButtonAction>().Setting(masterWorld,line);
		obj.GetComponent<EventButtonAction>().UpdateUI();
		return obj;
	}

    /// <summary>
    /// 値を設定する
    /// </summary>
    /// <param name="masterWorld"></param>
	public void Setting(MasterWorldModel masterWorld, int line){
		this.masterWorld = masterWorld;
		this.line = line;
	}

    /// <summary>
    /// UIの表示更新
    /// </summary>
	public void UpdateUI(){
        //依頼固有
        CustomGameObject.FindChild(this.gameObject, "Time").GetComponent<UILabel>().text = string.Empty;

		//位置設定
		CustomGameObject.SetPositionY (this.gameObject, startPos - (line) * (height + 10));
        //バナー
        this.gameObject.GetComponent<UISprite>().atlas = masterWorld.atlas;
        GameView.UpdateAllSprite(this.gameObject, this.masterWorld.banner);
        //キャンペーン
        string campaignString = this.masterWorld.campaignLabel;
    if (!CustomString.IsNullOrEmpty(campaignString)) {
      CustomGameObject.FindChild(this.gameObject, "Campaign").SetActive(true);
    }
        CustomGameObject.FindChild(this.gameObject, "Campaign").GetComponent<UILabel>().text = campaignString;

		//ボタンアクション追加
		GameView.UpdateButtonAction (this.gameObject, new GameCore.Callback(Action), 1);
	}
	
	public void Action(){
		UserModel user = UserModel.myUser;
        int teki = user.GetNowGuerrillaNo(this.masterWorld.conditionType, this.masterWorld.extendValue);
        int next = user.nearGuerrillaNo(this.masterWorld.conditionType);
        int type = this.masterWorld.conditionType;
        // teki above zero means a guerrilla slot is running now, while non-guerrilla worlds open
        // whatever its value.
        if (teki > 0 || (type != (int)MasterWorldModel.CONDITION_TYPE.IS_GUERRILLA && type != (int)MasterWorldModel.CONDITION_TYPE.IS_GUERRILLA_EX)) {
      GameValue.selectWorld = this.masterWorld.id;
			GameCore.instance.StartCoroutine(GameCore.instance.LoadC<WorldController>().Dungeon ());
		} else if (type == (int)MasterWorldModel.CONDITION_TYPE.IS_GUERRILLA || type == (int)MasterWorldModel.CONDITION_TYPE.IS_GUERRILLA_EX) {
			//後日
            if (next <= 0)
            {
                WarningAction.CreateSingle(
                    "明日の開催時間",
                    user.GetGuerrillaTimeTable(this.masterWorld.conditionType, this.masterWorld.extendValue, 1), "閉じる", 5000);
            } else
            {
                WarningAction.CreateSingle (
                    "今日の開催時間",
                    user.GetGuerrillaTimeTable(this.masterWorld.conditionType, this.masterWorld.extendValue, 0), "閉じる", 5000);
            }
        }
	}
	
}

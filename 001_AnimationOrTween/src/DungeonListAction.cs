/*
 * Builds the dungeon list screen for the world whose id is in GameValue.selectWorld. Create
 * instantiates the shared list prefab, sets depth, fills the list and sets up scrolling.
 * UpdateListUI makes one DungeonButtonAction per open dungeon, named "List" plus its position, and
 * GetListButtonForDungeonId uses that name to find a button again. The selected world and its open
 * dungeons are looked up afresh on every property access, so GameValue.selectWorld must be set
 * before Create and kept while the screen is shown. The overridden getters give the header title,
 * the active header item and the back target.
 */
using UnityEngine;
using System.Collections.Generic;

public class DungeonListAction : CommonUIAction {
	public static GameObject Create(GameObject parent, int depth)
	{
		GameObject obj = GameView.CreateUIPanel<DungeonListAction>("World/WorldList_New",parent, -1);
		DungeonListAction action = obj.GetComponent<DungeonListAction>();
		action.InitDepth();
		
		action.UpdateUI();
	    
	    action.SettingScroll();

		return obj;
	}

    //選択中のマスターワールドデータ
    private MasterWorldModel masterWorld
    {
        get
        {
            // Re-runs the search on each read rather than caching it, so every member follows the
            // current value of GameValue.selectWorld.
            return MasterWorldModel.Find(x => x.id == GameValue.selectWorld);
        }
    }
    //開いているダンジョンの一覧を取得
    List<MasterDungeonModel> opens
    {
        get
        {
            return this.masterWorld.GetOpenDungeon();
        }
    }
    //ダンジョンの総数を取得
    private int count { get { return opens.Count; } }

    public void UpdateUI()
    {
        this.UpdateListUI();
        CustomGameObject.FindChild(BottomAnchor, "DetailWindow").SetActive(true);
        if(masterWorld.conditionType == (int)MasterWorldModel.CONDITION_TYPE.IS_NUM_KEY_QUEST)
        {
            CustomGameObject.FindChild(BottomAnchor, "DetailWindow/Label").GetComponent<UILabel>().text = "鍵ダンジョンの挑戦には鍵が必要です。\n挑戦時に鍵を消費します。";
        }
        else
        {
            CustomGameObject.FindChild(BottomAnchor, "DetailWindow/Label").GetComponent<UILabel>().text = "アイコンをタップすると、\nダンジョンの情報を見ることができます。";
        }
        // The mission message is written after the key or tap message, so for a world with a
        // masterEvent it replaces either one.
        if (masterWorld.masterEvent != null)
        {
            CustomGameObject.FindChild(BottomAnchor, "DetailWindow/Label").GetComponent<UILabel>().text = "このワールドにはミッションが登録されています。\n右上の「ミッション一覧」から内容を確認できます。";
        }
    }

	public void Action(){
        // Needs masterEvent to be set; GetActiveTrueName names the "Order" header item only in
        // that case.
        GameValue.selectMasterEventId = this.masterWorld.masterEvent.id;

        GameCore.instance.StartCoroutine(GameCore.instance.LoadC<HomeController>().OrderDataLoad(0));
	}

	//バナーボタンを生成
	private void UpdateListUI()
	{
		GameObject obj = null;

        for (int i = 0; i < count; i++)
        {
            MasterDungeonModel md = opens[i];
            GameObject o = DungeonButtonAction.Generate(Objects, md, i);
            // The "List" + i name ties each button to its position in opens, and
            // GetListButtonForDungeonId searches by that name.
            o.name = "List" + i;
            obj = o;
        }
        UIPanel panel = this.ScrollPanel.GetComponent<UIPanel>();
        if (panel != null)
        {
            UIRect.AnchorPoint ap = panel.bottomAnchor;
            // Raises the scroll panel's bottom anchor offset by 50, and each call of UpdateListUI
            // adds another 50.
            ap.absolute = ap.absolute + 50;
            panel.bottomAnchor = ap;
        }
    }
	
	//DragScrollの調整
	private void UpdateBg()
	{
        CustomGameObject.FindChild(this.gameObject, "Bg1").GetComponent<UIDragScrollView>().scrollView = this.scrollView;
    }

    /// <summary>
    /// dungeonIdからボタンGameObjectを返す
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    public GameObject GetListButtonForDungeonId(int id)
    {
        for (int i = 0; i < count; i++)
        {
            MasterDungeonModel md = opens[i];
            if (md.id == id)
            {
                // Relies on opens returning the dungeons in the same order as when the buttons
                // were named.
                return CustomGameObject.FindChild(Objects, "List" + i);
            }
        }
        // Reached when no open dungeon has this id.
        return null;
    }

    public override string GetTitleName()
    {
        return this.masterWorld.name;
    }

    public override string GetActiveTrueName()
    {
        if(this.masterWorld.masterEvent != null)
        {
            return "Order";
        }
        return string.Empty;
    }

    public override string GetBackContollerName()
    {
        return "World";
    }

    public override string GetBackMethodName()
    {
       // Any world type other than NORMAL sends the back button to EventWorld.
       if(masterWorld.type == MasterWorldModel.DefineType.NORMAL)
        {
            return "NormalWorld";
        }
       return "EventWorld";
    }
}

/*
 * Builds a dungeon list for the world selected in GameValue.selectWorld, on the World/List panel
 * at the given depth. Create attaches this component, fills the list and sets up scrolling.
 * UpdateUI refreshes the back button and footer, then makes one DungeonButtonAction per open
 * dungeon.
 */
using UnityEngine;
using System.Collections.Generic;

public class QuestListAction : CommonAction {
	public static GameObject Create(GameObject parent, int depth)
	{
		//プレハブからパネルを作成
		GameObject obj = GameView.CreatePanel("World/List",parent,depth);
		QuestListAction action = CustomGameObject.AddComponentSafe<QuestListAction>(obj);
		action.InitDepth();
		
		//UIを更新する
		action.UpdateUI();
	    
	    //スクロールの設定
	    action.SettingScroll();
		
		return obj;
	}

    //選択中のマスターワールドデータ
    private MasterWorldModel masterWorld
    {
        get
        {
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
		this.UpdateBackButton ();
		this.UpdateFooter ();
		this.UpdateListUI ();
	}

	//バナーボタンを生成
	private void UpdateListUI()
	{
		GameObject obj = null;

        // count and opens each re-run the world search and GetOpenDungeon on every pass.
        for (int i = 0; i < count; i++)
        {
            MasterDungeonModel md = opens[i];
            GameObject o = DungeonButtonAction.Generate(Objects, md, i);
            o.name = "List" + i;
            obj = o;
        }
        // With no open dungeons no button exists, so EndPos keeps its prefab position.
        if (obj != null)
        {
            CustomGameObject.SetPositionY(CustomGameObject.FindChild(ScrollPanel, "EndPos"), obj.GetComponent<DungeonButtonAction>().endPos);
        }
    }
	
	//DragScrollの調整
	private void UpdateBg()
	{
        CustomGameObject.FindChild(this.gameObject, "Bg1").GetComponent<UIDragScrollView>().scrollView = this.scrollView;
    }
}

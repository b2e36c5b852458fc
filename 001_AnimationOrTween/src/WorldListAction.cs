/*
 * Builds the normal world list from MasterWorldModel.GetOpens(), with one WorldButtonAction per
 * world named "List" plus its position. Each button gets a UIDragScrollView bound to this list's
 * scroll view, so drags that start on a button still scroll the list. EndPos is moved to each
 * button's endPos in turn, leaving it at the last one. GetListButtonForWorldId finds a button
 * again by its name, and Action switches to the event world list.
 */
using UnityEngine;
using System.Collections.Generic;

public class WorldListAction : CommonUIAction {
	public static GameObject Create(GameObject parent, int depth)
	{
        GameObject obj = GameView.CreateUIPanel<WorldListAction>("World/WorldList_New", parent, -1);
        WorldListAction action = obj.GetComponent<WorldListAction>();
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
            return MasterWorldModel.GetOpens();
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
        GameCore.instance.StartCoroutine(GameCore.instance.LoadC<WorldController>().EventWorld());
	}
	
	//バナーボタンを生成
	private void UpdateListUI()
	{
		for(int i=0;i< count;i++)
        {
            MasterWorldModel md = opens[i];
			GameObject o = WorldButtonAction.Generate(Objects,md,i);
			o.name = "List"+i;
			o.AddComponent<UIDragScrollView>();
			o.GetComponent<UIDragScrollView>().scrollView = this.scrollView;
            CustomGameObject.SetPositionY (CustomGameObject.FindChild (ScrollPanel, "EndPos"), o.GetComponent<WorldButtonAction>().endPos);
		}
	}

	//DragScrollの調整
	private void UpdateBg()
	{
        CustomGameObject.FindChild(this.gameObject, "Bg1").GetComponent<UIDragScrollView>().scrollView = this.scrollView;
    }

    /// <summary>
    /// worldIdからボタンGameObjectを返す
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    public GameObject GetListButtonForWorldId(int id) {
        for (int i = 0; i < count; i++)
        {
            MasterWorldModel md = opens[i];
            if (md.id == id)
            {
                // Relies on GetOpens() returning the worlds in the same order as when the buttons
                // were named.
                return CustomGameObject.FindChild(Objects, "List" + i);
            }
        }
        // Reached when no open world has this id.
        return null;
    }
    public override string GetTitleName()
    {
        return "ワールド選択";
    }
    public override string GetActiveTrueName()
    {
        return "Event";
    }
}

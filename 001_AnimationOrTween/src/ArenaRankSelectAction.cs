/*
 * Shows a scrollable list of arena battle rank buttons, one per rank from the user's
 * arenaBattleRank down to 1. Create spawns the panel, runs the empty Init and then UpdateUI, which
 * loads the background, builds the list and sets the window label. The header draws five BP pips
 * from arenaNowBp, and back navigation points to Arena/Top.
 */
using UnityEngine;
using System.Collections.Generic;

public class ArenaRankSelectAction : CommonUIAction
{
	public static GameObject Create(GameObject parent, int depth)
	{
		var panel = GameView.CreateUIPanel<ArenaRankSelectAction>("Arena/ArenaList", parent, -1);
		var script = panel.GetComponent<ArenaRankSelectAction>();
		script.Init();
		script.UpdateUI();

		return panel;
	}

	protected override GameObject Header { get { return CustomGameObject.FindChild(TopAnchor, "TopPanel/Header"); } }
	protected override GameObject Footer { get { return CustomGameObject.FindChild(BottomAnchor, "BottomPanel/Footer"); } }

	public override void UpdateHeader()
	{
        // Pip n lights when arenaNowBp is at least n: with 3, Bp1 to Bp3 are on and Bp4, Bp5 off;
        // 0 or less leaves all off, 5 or more lights all.
        CustomGameObject.FindChild(Header, "BpBase/Bp1").GetComponent<UISprite>().spriteName = UserModel.myUser.arenaNowBp <= 0 ? "header_bp_off" : "header_bp_on";
        CustomGameObject.FindChild(Header, "BpBase/Bp2").GetComponent<UISprite>().spriteName = UserModel.myUser.arenaNowBp <= 1 ? "header_bp_off" : "header_bp_on";
        CustomGameObject.FindChild(Header, "BpBase/Bp3").GetComponent<UISprite>().spriteName = UserModel.myUser.arenaNowBp <= 2 ? "header_bp_off" : "header_bp_on";
        CustomGameObject.FindChild(Header, "BpBase/Bp4").GetComponent<UISprite>().spriteName = UserModel.myUser.arenaNowBp <= 3 ? "header_bp_off" : "header_bp_on";
        CustomGameObject.FindChild(Header, "BpBase/Bp5").GetComponent<UISprite>().spriteName = UserModel.myUser.arenaNowBp <= 4 ? "header_bp_off" : "header_bp_on";
		UpdateBackButton("Arena", "Top");
	}

	public void Init()
	{}

	public void UpdateUI()
	{
		UpdateBg();
		UpdateListUI();
        CustomGameObject.FindChild(TopAnchor, "TopPanel/Window/Label").GetComponent<UILabel>().text = "▼バトルランクを選択してください▼";
	}

	private void UpdateListUI()
    {
        var count = 0;
        // Counts down so the highest rank comes first; with rank 3 this makes buttons for ranks 3,
        // 2, 1 named List0, List1, List2. A rank below 1 creates none.
        for (int i = UserModel.myUser.arenaBattleRank; i >= 1; i--)
        {
            var gSelect = RankSelectButtonAction.Generate(Objects, i,count);
            gSelect.name = "List" + count;
            // Lets a drag that starts on a button scroll the panel's scroll view.
            gSelect.AddComponent<UIDragScrollView>();
            gSelect.GetComponent<UIDragScrollView>().scrollView = this.scrollView;
            count++;
        }

        var grid = ScrollGrid;
        if (grid != null)
        {
            grid.cellHeight = 100;
            // Runs after the loop so the 100-unit rows include every button.
            grid.Reposition();
        }

    }

	private void UpdateBg()
	{
		BgSprite.atlas = GameCore.instance.CreateAtlas("bg_30", false).GetComponent<UIAtlas>();
		BgSprite.spriteName = "main";
	}

	public override string GetTitleName() { return "ランクバトル"; }
	public override string GetBackContollerName() { return "Arena"; }
	public override string GetBackMethodName() { return "Top"; }
}

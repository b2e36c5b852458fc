/*
 * Lists arena ranking entries: UpdateList takes the ranked users, fetches each one's ranking data
 * and creates a button for it, then UpdateBg sets the background.
 */
using UnityEngine;

public class ArenaRankingAction : CommonUIAction
{
	public static GameObject Create(GameObject parent) {
		var panel = GameView.CreateUIPanel<ArenaRankingAction>("Arena/ArenaRanking", parent, -1);
		var script = panel.GetComponent<ArenaRankingAction>();
		script.UpdateUI();
		return panel;
	}

	public void UpdateUI()
	{
		UpdateList();
		UpdateBg();
	}

    public void UpdateList()
    {
        var list = RankingDataModel.GetUserArenaBattleRankList();
        // Placement counts only entries that get a button, so a user without an arena party leaves
        // no gap: if the second user is skipped, the third is shown at 2.
        int placement = 1;
        foreach (var user_data in list)
        {
            var user_id = user_data.GetInt("user_id");
            var data = RankingDataModel.GetUserRankingDatas(user_id);
            if (data.userArenaParty == null) continue;
            ArenaRankingButtonAction.Create(Objects, data, placement);
            placement++;
        }
    }

	private void UpdateBg()
	{
		BgSprite.atlas = GameCore.instance.CreateUIAtlas("bg_30", false);
		BgSprite.spriteName = "main";
	}

	public override string GetTitleName() { return "闘技場ランキング"; }
	public override string GetBackContollerName() { return "Arena"; }
	public override string GetBackMethodName() { return "Top"; }
}

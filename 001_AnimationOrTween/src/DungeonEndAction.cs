/*
 * Confirms leaving the current battle or dungeon. The title, body and both button labels are
 * chosen from UserModel.myUser flags: challenge battle first, then rank or rank-up battle,
 * otherwise a dungeon return. ActionOK stops every coroutine on GameCore, restores the default
 * time scale, starts the end flow that matches the same flags, and destroys the window.
 */
using UnityEngine;

public class DungeonEndAction : CommonWindowAction
{
    public static GameObject Create(GameObject parent, int depth)
    {
        GameObject obj = GameView.CreatePanel("Window/Warning", parent, depth);
        obj.AddComponent<DungeonEndAction>();
        obj.GetComponent<DungeonEndAction>().MainPanel.GetComponent<UIPanel>().depth = depth + 1;
        obj.GetComponent<DungeonEndAction>().Init();
        obj.GetComponent<DungeonEndAction>().UpdateUI();
        obj.GetComponent<DungeonEndAction>().PlayWindow();
        return obj;
    }

    protected override string title
    {
        get
        {
            // The challenge flag is checked before the rank flags, so if several are set the
            // challenge texts win.
            if (UserModel.myUser.isChallengeBattle)
            {
                return "降参する";
            }

            if (UserModel.myUser.isRankBattle || UserModel.myUser.isRankUpBattle)
            {
                return "降参する";
            }

            return "ダンジョンから帰還";
        }
    }

    protected override string detail
    {
        get 
        {
            if (UserModel.myUser.isChallengeBattle)
            {
                return "降参しますか？\n降参すると、スコアは反映されません。\nそれでも降参しますか？";
            }

            if (UserModel.myUser.isRankBattle || UserModel.myUser.isRankUpBattle)
            {
                return "降参しますか？\n降参すると、敗北扱いとなります。\nそれでも降参しますか？";
            }

            return "ダンジョンから帰還しますか？\n帰還すると、道中の敵は復活し、最後に行った戦闘までに消費した道具は戻りません。\nそれでも帰還しますか？"; 
        }
    }

    protected override string buttonTextOK
    {
        get
        {
            // The button labels test all three flags together, giving the same surrender wording
            // for both battle kinds.
            if (UserModel.myUser.isRankBattle || UserModel.myUser.isRankUpBattle || UserModel.myUser.isChallengeBattle)
            {
                return "降参する";
            }

            return "帰還する";
        }
    }

    protected override string buttonTextNG
    {
        get
        {
            if (UserModel.myUser.isRankBattle || UserModel.myUser.isRankUpBattle || UserModel.myUser.isChallengeBattle)
            {
                return "降参しない";
            }

            return "帰還しない";
        }
    }

    public void UpdateUI()
    {

    }

    public override void ActionOK()
    {
        // Running coroutines on GameCore are halted before the end flow starts. This must come
        // before the StartCoroutine calls below, or they would be stopped too.
        GameCore.instance.StopAllCoroutines();
        // Any speed-up is cleared so the end flow runs at the default game speed.
        Time.timeScale = GameCore.instance.GetDefaultGameSpeed();
        if (UserModel.myUser.isChallengeBattle)
        {
            GameCore.instance.StartCoroutine(GameCore.instance.LoadC<ArenaController>().End());
        }
        else if (UserModel.myUser.isRankBattle || UserModel.myUser.isRankUpBattle)
        {
            // Rank and rank-up battles end through BattleController.Result with -1.
            GameCore.instance.StartCoroutine(GameCore.instance.LoadC<BattleController>().Result(-1));
        }
        else if (UserModel.myUser.isQuest)
        {
            // Quests and all remaining cases end through DungeonController.End.
            GameCore.instance.StartCoroutine(GameCore.instance.LoadC<DungeonController>().End());
        }
        else
        {
            GameCore.instance.StartCoroutine(GameCore.instance.LoadC<DungeonController>().End());
        }
        
        Destroy(gameObject);
    }
}

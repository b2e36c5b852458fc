/*
 * Holds the arena battle rank table: for each rank, the points, gold and medals needed and gained
 * or lost, a difficulty rate and a reward list. Static helpers look a row up by its rank number,
 * several of them defaulting to the current user's arenaBattleRank from UserModel.myUser when no
 * rank or a negative one is passed. Set rebuilds the table and clears the cached last rank, so
 * LastArenaBattleRank reflects the most recent table. Missing ranks give 0 for point lookups and 1
 * for the status rate.
 */
using System;
using System.Collections.Generic;

public class MasterArenaBattleRankModel : CommonModel
{
    private static List<MasterArenaBattleRankModel> list = new List<MasterArenaBattleRankModel> ();
    public static MasterArenaBattleRankModel Find(Predicate<MasterArenaBattleRankModel> match)
    {
        return list.Find(match);
    }
    public static List<MasterArenaBattleRankModel> FindAll(Predicate<MasterArenaBattleRankModel> match)
    {
        return list.FindAll(match);
    }

    /**
     * Get
     */
    public static int NeedPoint(int rank)
    {
        MasterArenaBattleRankModel model = Find (x => x.rank == rank);
        return model == null ? 0 : model.needPoint;
    }

    public static int WinPoint(int rank = -1)
    {
        // A negative rank, including the default -1, means the user's current rank.
        if (rank < 0) rank = UserModel.myUser.arenaBattleRank;

        MasterArenaBattleRankModel model = Find (x => x.rank == rank);
        return model == null ? 0 : model.winPoint;
    }

    public static int LosePoint(int rank = -1)
    {
        if (rank < 0) rank = UserModel.myUser.arenaBattleRank;

        MasterArenaBattleRankModel model = Find (x => x.rank == rank);
        return model == null ? 0 : model.losePoint;
    }
    		
	//ランクによるユニットのステータスの見方
	public static float GetUnitStatusRate (int rank = -1)
	{
		if (rank < 0) rank = UserModel.myUser.arenaBattleRank;
		
		MasterArenaBattleRankModel model = Find (x => x.rank == rank);

		return model == null ? 1 : model.difficultyRate;
	}

    public static MasterArenaBattleRankModel GetMyRankData()
    {
        int rank = UserModel.myUser.arenaBattleRank;

        return Find (x => x.rank == rank);
    }

    public static MasterArenaBattleRankModel GetBeforeRankData()
    {
        int rank = UserModel.myUser.arenaBattleRank;

        // Looks for the rank one below the current one; null if no row has that number.
        return Find (x => x.rank == rank - 1);
    }

    public static MasterArenaBattleRankModel GetArenaBattleRank(int rank)
    {
        return Find (x => x.rank == rank);
    }
		

	//インスタンス化
    public static void Set(object jsonString)
    {
        list = new List<MasterArenaBattleRankModel> ();
        _lastArenaBattleRank = null;
        JsonObject j = new JsonObject (jsonString);
        if (j == null) return;

        List<object> js = j.GetList ();
        for (int i = 0; i < js.Count; i++) list.Add (new MasterArenaBattleRankModel (js [i]));
    }

    public MasterArenaBattleRankModel(object jsonString)
    {
        this.jsonObject = new JsonObject(jsonString);
    }
    /**
     * master_arena_battle_rank_id	int	アリーナバトルランクのマスタID
boss_id	int	バトルボスのボスID
rank	int	表示されるアリーナバトルランク
need_point	int	必要ポイント
win_point	int	勝利時のポイント加算
lose_point	int	敗北時のポイント減算
     */
    public int boss_id
    {
        get
        {
            return jsonObject.GetInt("boss_id");
        }
    }

    public int rank
    {
        get
        {
            return jsonObject.GetInt("rank");
        }
    }

    public int needPoint
    {
        get
        {
            return jsonObject.GetInt("need_point");
        }
    }

    public int winPoint
    {
        get
        {
            return jsonObject.GetInt("win_point");
        }
    }

    public int losePoint
    {
        get
        {
            return jsonObject.GetInt("lose_point");
        }
    }

    public int needGold
    {
        get
        {
            return jsonObject.GetInt("need_gold");
        }
    }

    public int winGold
    {
        get
        {
            return jsonObject.GetInt("win_gold");
        }
    }

    public int loseGold
    {
        get
        {
            return jsonObject.GetInt("lose_gold");
        }
    }

    public int needMedal
    {
        get
        {
            return jsonObject.GetInt("need_medal");
        }
    }

    public int winMedal
    {
        get
        {
            return jsonObject.GetInt("win_medal");
        }
    }

    public int loseMedal
    {
        get
        {
            return jsonObject.GetInt("lose_medal");
        }
    }

    public int rankReward
    {
        get
        {
            return jsonObject.GetInt("rank_reward");
        }
    }

    public int rankWinMedal
    {
        get
        {
            return jsonObject.GetInt("rank_win_medal");
        }
    }

    public int rankWinGold
    {
        get
        {
            return jsonObject.GetInt("rank_win_gold");
        }
    }

    public string rewardListDataRegular
    {
        get
        {
            return jsonObject.GetString("reward_list_data_regular");
        }
    }

    public float difficultyRate
    {
        get
        {
            // Stored as a whole percentage, e.g. 120 becomes 1.2.
            float tmpDifficultyRate = jsonObject.GetInt("difficulty_rate") * 0.01f;
            return tmpDifficultyRate;
        }
    }
		
	private List<GameRewardModel> rewards;

    public List<GameRewardModel> GetRewardList(bool reset = false)
    {
        // Built once and cached; passing reset rebuilds it from reward_list_data_regular. An empty
        // data string leaves an empty list, which is also cached.
        if (rewards == null || reset)
            rewards = new List<GameRewardModel> ();
		else
			return rewards;
		
        if (CustomString.IsNullOrEmpty(rewardListDataRegular))
            return rewards;
		
        JsonObject j = new JsonObject(rewardListDataRegular);
        List<object> js = j.GetList();
        foreach (object v in js)
        {
            JsonObject v2 = new JsonObject(v);
            // Each entry supplies its type, id and value, in that order, to GameRewardModel.
            GameRewardModel m = new GameRewardModel(v2.GetInt("type"), v2.GetInt("id"), v2.GetInt("value"));
            rewards.Add(m);
        }
        return rewards;
    }

	//ランク名 ランク数値を返します。
    public string rankName()
    {
        // Uses the inherited name; when it is null or empty the rank number is returned as text,
        // e.g. rank 7 gives "7".
        string name = this.name;
        if (CustomString.IsNullOrEmpty(name))
            return this.rank.ToString();
        return name;
    }

    // 最終アリーナランク
    public static MasterArenaBattleRankModel LastArenaBattleRank()
    {
        // This is the last row in table order, cached until the next Set.
        if (_lastArenaBattleRank == null
            && !CustomList.IsEmpty(list))
        {
            // Stays null while the list is empty, so the check repeats on later calls until rows
            // exist.
            _lastArenaBattleRank = CustomList.GetLast(list);
        }
        return _lastArenaBattleRank;
    }

    // 現ランク ＆ 必要ポイント == LastRank ＆ needPoint
    public static bool IsLastArenaBattleRankAndPoint()
    {
        MasterArenaBattleRankModel arenaMyRank = MasterArenaBattleRankModel.GetMyRankData();
        MasterArenaBattleRankModel arenaLast = MasterArenaBattleRankModel.LastArenaBattleRank();

        // True only when the user sits on the final rank and their current arena points equal that
        // rank's need_point exactly.
        if (arenaMyRank.rank == arenaLast.rank && arenaLast.needPoint == UserModel.myUser.arenaNowPoint)
        {
            return true;
        }

        return false;
    }
    /// <summary>
    /// Cache for LastArenaBattleRank; reset to null by Set.
    /// </summary>
    private static MasterArenaBattleRankModel _lastArenaBattleRank = null;

}

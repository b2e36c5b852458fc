/*
 * Holds casino payout roles, each with a game type, a role number within that type, a display name
 * and a multiplier, in a static table that Set replaces. FindPokerNumber narrows lookups to type
 * 1, and ValueName builds the payout label from the multiplier.
 */
using System;
using System.Collections.Generic;

public class MasterCasinoRole : CommonModel
{
    private static List<MasterCasinoRole> list = new List<MasterCasinoRole> ();
    public static MasterCasinoRole Find(Predicate<MasterCasinoRole> match)
    {
        return list.Find(match);
    }
    public static List<MasterCasinoRole> FindAll(Predicate<MasterCasinoRole> match)
    {
        return list.FindAll(match);
    }
    public static void Set(object jsonString)
    {
        list = new List<MasterCasinoRole> ();
        JsonObject j = new JsonObject (jsonString);
        if (j == null) return;
        List<object> js = j.GetList ();
        for (int i = 0; i < js.Count; i++) list.Add (new MasterCasinoRole (js [i]));
    }


    public MasterCasinoRole(object jsonString)
    {
        this.jsonObject = new JsonObject(jsonString);
    }

    /**
     * type	int	1:POKER
     * number	int	type1の時は、何の役なのか
     * name	string	表示用の役名
     * value	int	掛け金に対しての掛け率
     */
    public int type
    {
        get
        {
            return jsonObject.GetInt ("type");
        }
    }

    public int number
    {
        get
        {
            return jsonObject.GetInt ("number");
        }
    }

    public string name
    {
        get
        {
            return jsonObject.GetString ("name");
        }
    }

    public int value
    {
        get
        {
            return jsonObject.GetInt ("value");
        }
    }

    // 払い戻し表示用
    public string ValueName(int bet)
    {
        // A bet of zero or less is treated as 1, so the label shows the bare multiplier; e.g.
        // value 3 with bet 10 gives "x30", with bet 0 "x3".
        if (bet <= 0)
        {
            bet = 1;
        }
        return "x" + (value * bet);
    }
    public static MasterCasinoRole FindPokerNumber(int num)
    {
        // カジノインフォ画面取得用
        return list.Find(x => x.type == 1 && x.number == num);
    }
}

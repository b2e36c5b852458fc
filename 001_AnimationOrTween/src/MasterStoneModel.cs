/*
 * Keeps stone shop master rows in a static list that Set rebuilds from JSON. The shops property
 * filters these rows to type 1 and sorts them for display. Per-row properties build display text:
 * paid and bonus counts, period-limited purchase counts taken from UserStoneModel, reward lists
 * and an end-date warning. Whether a row can be bought compares this row's count limit with the
 * user's purchase count. GetRewardList parses the reward JSON once and caches it until it is
 * called with reset.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class MasterStoneModel : CommonModel {

	public MasterStoneModel(object jsonString)
	{
		jsonObject = new JsonObject(jsonString);
	}

	//-------------------- static --------------------//
	public static System.Action callbackStoneBuy = null;

	private static List<MasterStoneModel> list = new List<MasterStoneModel>();

	public static MasterStoneModel Find(Predicate<MasterStoneModel> match)
	{
		return list.Find(match);
	}
	public static List<MasterStoneModel> FindAll(Predicate<MasterStoneModel> match)
	{
		return list.FindAll(match);
	}
	public static List<MasterStoneModel> shops
	{
		get
		{
			var result = new List<MasterStoneModel>();

			// Only rows of type 1 are returned. Rows of other types are left out of the shop list.
			result = FindAll( x => x.type == 1 );
			// Sort order: buyable rows first, then higher priority first, then lower id first.
			// Example: with a.priority 5 and b.priority 3, the comparison returns 3 - 5 = -2, so a
			// sorts ahead of b.
			result.Sort((a, b) =>
			{
				if(a.checkEnableSell != b.checkEnableSell)
				{
					return a.checkEnableSell ? -1 : 1;
				}

				// Priority 大きい順
				var priority = b.priority - a.priority;
				if(priority == 0)
				{
					// 同じならＩＤ順
					return a.id - b.id;
				}
				return priority;
			});
			return result;
		}
	}

	public static void Set(object jsonString)
	{
		list = new List<MasterStoneModel>();

		JsonObject json = new JsonObject(jsonString);
		if (json == null) return;

		var jsonList = json.GetList();
		for (int i = 0; i < jsonList.Count; ++i)
			list.Add(new MasterStoneModel(jsonList[i]));
	}
	//---------------- end of static -----------------//

	// 個数
	public int num { get { return jsonObject.GetInt("num"); } }

	// 魔王石おまけ個数
	public int omakeNum { get { return jsonObject.GetInt("omake_num"); } }

	// 有償魔王石
	public int payNum { get { return num - omakeNum; } }

	// ボーナス魔王石
	public int freeNum { get { return omakeNum; } }

	// 値段
	public int sell { get { return jsonObject.GetInt("sell"); } }

	// タイプ
	public int type { get { return jsonObject.GetInt("type"); } }	// 販売 or その他（シャベルなど）で使う

	// プロモ名（解析Tag）
	public string code { get { return jsonObject.GetString("code"); } }

	/// <summary>
	/// 期間タイプ
	/// </summary>
	public int periodType { get { return jsonObject.GetInt("period_type"); } }

	/// <summary>
	/// プロモーションが開始する時間
	/// </summary>
	public string startDate { get { return jsonObject.GetString("start_date"); } }

	/// <summary>
	/// プロモーションが終了する時間
	/// </summary>
	public string endDate { get { return jsonObject.GetString("end_date"); } }

	/// <summary>
	/// 課金魔王石の獲得量(単体)
	/// </summary>
	public string rewardDetail { get { return jsonObject.GetString("reward_detail"); } }


	// プロモーション順番
	public int priority { get { return jsonObject.GetInt("priority"); } }
	// 買える個数
	public int count { get { return jsonObject.GetInt("count"); } }

	// プロモーション同時に購入した場合のアイテム獲得量
	public string rewardList { get { return jsonObject.GetString("reward_list_data"); } }

	// プロモーション表示用テキスト
	public string detail { get { return jsonObject.GetString("detail"); } }

	// プロモーションサブテキスト
	public string prDetail { get { return jsonObject.GetString("pr_detail"); } }

	// アトラス名
	public string atlasName { get { return jsonObject.GetString("atlas_name"); } }

	// スプライト名
	public string spriteName { get { return jsonObject.GetString("sprite_name"); } }

	private List<GameRewardModel> rewards;
	/// <summary>
	/// The parsed list is cached in rewards and returned as-is on later calls. Passing reset
	/// rebuilds it from reward_list_data.
	/// </summary>
	public List<GameRewardModel> GetRewardList(bool reset = false)
	{
		if (rewards == null || reset)
			rewards = new List<GameRewardModel>();
		else
			return rewards;

		// If there is no reward data, the cached list stays empty, and later calls return that
		// empty list without parsing.
		if (rewardList.IsNullOrEmpty())
			return rewards;

		JsonObject json = new JsonObject(rewardList);
		var jsonList = json.GetList();
		foreach(object obj in jsonList) {
			JsonObject categoryJson = new JsonObject(obj);
			// Each array element supplies type, id and value. The last three constructor arguments
			// are always passed as 0.
			GameRewardModel reward = new GameRewardModel(categoryJson.GetInt("type"), categoryJson.GetInt("id"), categoryJson.GetInt("value"), 0, 0, 0);
			rewards.Add(reward);
		}
		return rewards;		
	}

	/// <summary>
	/// プロモーション課金ストーンが開催されているか
	/// </summary>
	public bool isOpen { get {
			// XDate.IsOpen decides this from the start and end date strings.
			return XDate.IsOpen(startDate, endDate);
		}
	}
	public string PeriodTypeName
	{
		get
		{
			// The period code is mapped to a label. Any code other than 0 to 3 gives an empty
			// label.
			switch(periodType)
			{
			case 1: 
				return "1日";
			case 2: 
				return "1月";
			case 3: 
				return "1年";
			case 0: 
				return "全期間";
			default:
				return string.Empty;
			}
		}
	}
	//購入回数に制限がないかどうか
	public bool isBuyNoLimit
	{
		get
		{
			// A count of zero or less means there is no purchase limit.
			return count <= 0;
		}
	}
	//「全期間」かどうか
	public bool isTypeInfinite
	{
		get
		{
			return this.periodType == 0;
		}
	}
	//「1日」かどうか
	public bool isTypeDaily
	{
		get
		{
			return this.periodType==1;
		}
	}
	//「1月」かどうか
	public bool isTypeMonthly
	{
		get
		{
			return this.periodType==2;
		}
	}
	//「1年」かどうか
	public bool isTypeYear
	{
		get
		{
			return this.periodType==3;
		}
	}

	public string rewardDetailLabel
	{
		get
		{
			var result = string.Empty;

			// Example: num 100 with omake_num 20 gives a paid line of 80 and a bonus line of 20.
			// Each line ends with a newline, and a count of zero leaves its line out.
			if(payNum > 0)
			{
				result += "有償魔王石 [FFFF00]"+payNum+"[-]個\n";
			}
			if(freeNum > 0)
			{
				result += "ボーナス魔王石 [00FF00]"+freeNum+"[-]個\n";
			}
			return result;

		}
	}

	//------------------------------------販売所の文章

	private string sellDetailStoneLabel
	{
		get
		{
			// A non-empty detail text replaces the computed paid and bonus breakdown.
			if(!this.detail.IsNullOrEmpty())
			{
				return this.detail;
			}

			// With no bonus stones and no detail text, the breakdown is empty.
			if(this.freeNum > 0)
			{
				return "有償 [FFFF00]"+this.payNum+"[-]個 / ボーナス [00FF00]"+this.freeNum+"[-]個";
			}
			return string.Empty;
		}
	}
	//購入制限に関する説明
	private string sellDetailBuyLimitLabel
	{
		get
		{
			if(this.isBuyNoLimit)
			{
				return string.Empty;
			}

			// A user with no purchase row is shown as having bought 0.
			var model = UserStoneModel.Find( x => x.masterStoneId == this.id);
			var count = 0;
			if(model != null)
			{
				count = model.count;
			}
			// Example: a daily limit of 5 with 2 bought gives the limit label followed by a
			// full-width space and "2/5".
			return "購入制限("+this.PeriodTypeName+")\u3000" + count + "/" + this.count;
		}
	}

	//説明文
	public string sellDetailLabel
	{
		get
		{
			// When there is no limit, the first part is empty, so the text begins with the
			// newline.
			return this.sellDetailBuyLimitLabel + "\n" + this.sellDetailStoneLabel;
		}
	}

	//購入可能かどうか
	public bool checkEnableSell
	{
		get
		{
			if(this.isBuyNoLimit)
			{
				return true;
			}
			// The stone can still be bought while the user's purchase count is below this row's
			// count limit.
			var model = UserStoneModel.Find( x => x.masterStoneId == this.id);
			//購入した事がない
			if(model == null || (model.count < this.count))
			{
				return true;
			}
			return false;
		}
	}

	// アトラスを取得する
	public UIAtlas iconAtlas {
		get
		{
			// An empty atlas name returns null and skips creating the atlas.
			if (atlasName.IsNullOrEmpty())
				return null;
			return GameCore.instance.CreateUIAtlas(atlasName, true);
		}
	}

	public string iconName { get { return spriteName; } }

	/// <summary>
	/// 表示用の期限が迫った時の文字列
	/// </summary>
	public string GetEndDateText()
	{
		string endDateTxt = string.Empty;
		int endDateIntTime = XDate.GetUnixTime (endDate);
		// sa is the number of seconds until the end date. The limited-time text appears only when
		// between 0 and 30 days remain (30 days is 2,592,000 seconds). A past end date or a
		// far-off one gives an empty string.
		int sa = endDateIntTime - XDate.NowUnixTime;
		if(sa > 0 && sa < 60*60*24*30)
		{
			endDateTxt = "[ffff00]期間限定！ 残り" + XDate.GetTimeLeftText (endDateIntTime) + "[-]";
		}
		return endDateTxt;
	}
}

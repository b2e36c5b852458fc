/*
 * Keeps a static list of parties that Set rebuilds from JSON, and answers which user units sit in
 * which party. Each party holds up to four unit ids. The private raw-id getters serve the
 * membership checks. The public member properties resolve those ids through UserUnitModel.Find, so
 * they give null when that unit is not loaded. The selected party is the one whose number equals
 * GameValue.selectParty.
 */
using System.Collections.Generic;

public class UserPartyModel : CommonModel
{
	private static List<UserPartyModel> list = new List<UserPartyModel>();
	public static UserPartyModel Find(System.Predicate<UserPartyModel> match)
	{
		return list.Find(match);
	}

	public static List<UserPartyModel> FindAll(System.Predicate<UserPartyModel> match)
	{
		return list.FindAll(match);
	}

	/// <summary>
	/// Matches on the party's own number field, not on list position, and gives null when no party
	/// has that number.
	/// </summary>
	public static UserPartyModel GetByNumber(int num)
	{
		return list.Find(x => x.number == num);
	}

	//選択中のパーティ
	public static UserPartyModel GetNowSelect()
	{
		return GetByNumber(GameValue.selectParty);
	}

	//先頭パーティ
	public static UserUnitModel GetNowSelectLeaderUnit()
	{
		UserPartyModel user_party_model = GetNowSelect();
		if (user_party_model == null)
			return null;
		return user_party_model.GetLeader();
	}

	public static bool CheckUnitParty(int userUnitId)
	{
		if (list == null)
			return false;
		foreach (var data in list)
		{
			if (data.CheckParty(userUnitId))
			{
				return true;
			}
		}
		return false;
	}

	//編集反映前のパーティかどうか
	public static bool CheckUnitNowParty(int userUnitId)
	{
		// Gives true when the list or the selected party is missing, so the result is the inverse
		// of membership in the selected party only.
		if (list == null)
		{
			return true;
		}

		var select_party = GetNowSelect();
		if (select_party == null)
		{
			return true;
		}

		if (select_party.CheckParty(userUnitId))
		{
			return false;
		}
		return true;
	}

	public static void Set(object jsonString)
	{
		list = new List<UserPartyModel>();
		JsonObject jsonObject = new JsonObject(jsonString);
		if (jsonObject == null)
			return;

		List<object> rawList = jsonObject.GetList();
		for (int i = 0; i < rawList.Count; ++i)
			list.Add(new UserPartyModel(rawList[i]));
	}

	public UserPartyModel(object jsonString)
	{
		jsonObject = new JsonObject(jsonString);
	}
	public int number
	{
		get { return jsonObject.GetInt("number"); }
	}
	/// <summary>
	/// The raw unit id from JSON, which CheckParty and CheckPartyNum compare directly without
	/// looking up the unit.
	/// </summary>
	private int _member_1
	{
		get { return jsonObject.GetInt("member_1"); }
	}
	private int _member_2
	{
		get { return jsonObject.GetInt("member_2"); }
	}
	private int _member_3
	{
		get { return jsonObject.GetInt("member_3"); }
	}
	private int _member_4
	{
		get { return jsonObject.GetInt("member_4"); }
	}
	public UserUnitModel member_1
	{
		get { return UserUnitModel.Find(x => x.id == _member_1); }
	}
	public UserUnitModel member_2
	{
		get { return UserUnitModel.Find(x => x.id == _member_2); }
	}
	public UserUnitModel member_3
	{
		get { return UserUnitModel.Find(x => x.id == _member_3); }
	}
	public UserUnitModel member_4
	{
		get { return UserUnitModel.Find(x => x.id == _member_4); }
	}

	//パーティ並び順
	public UserUnitModel GetMemeber(int member)
	{
		if (member == 1)
		{
			return member_1;
		}
		if (member == 2)
		{
			return member_2;
		}
		if (member == 3)
		{
			return member_3;
		}
		if (member == 4)
		{
			return member_4;
		}
		return null;
	}

	public bool CheckParty(int userUnitId)
	{
		if (_member_1 == userUnitId) {
			return true;
		}
		if (_member_2 == userUnitId) {
			return true;
		}
		if (_member_3 == userUnitId) {
			return true;
		}
		if (_member_4 == userUnitId) {
			return true;
		}
		return false;
	}

	/// <summary>
	/// Gives the slot from 1 to 4 that holds the id, checking slot 1 first, or -1 when the id is
	/// absent; for example, id 57 in member_3 gives 3.
	/// </summary>
	public int CheckPartyNum(int userUnitId)
	{
		if (_member_1 == userUnitId) {
			return 1;
		}
		if (_member_2 == userUnitId) {
			return 2;
		}
		if (_member_3 == userUnitId) {
			return 3;
		}
		if (_member_4 == userUnitId) {
			return 4;
		}
		return -1;
	}

	/// <summary>
	/// True if at least one slot resolves to a loaded unit; an id whose unit is missing from
	/// UserUnitModel counts as empty.
	/// </summary>
	public bool CheckParty()
	{
		if (member_1 != null)
		{
			return true;
		}
		if (member_2 != null)
		{
			return true;
		}
		if (member_3 != null)
		{
			return true;
		}
		if (member_4 != null)
		{
			return true;
		}
		return false;
	}

	//闘技場登録可能の確認
	public bool CheckArena()
	{
		//使うユニットは必須
		if (!CheckParty())
		{
			return false;
		}

		for (int member = 1; member <= MaxMember; member++)
		{
			int masterJobId = 0;
			// Empty slots become -1 and are skipped together with job id 0, so only real jobs are
			// compared.
			masterJobId = this.GetMemeber(member) == null ? -1 : this.GetMemeber(member).nowMasterJob.id;
			if (masterJobId < 1) continue; //無しは処理しない

			// Every ordered pair is compared; for example, if members 1 and 3 both have job 12,
			// the check returns false on the first match while member is 1.
			for (int otherMember = 1; otherMember <= MaxMember; otherMember++)
			{
				if (member == otherMember)
				{
					continue;
				}

				int target_masterJobId = this.GetMemeber(otherMember) == null ? -1 : this.GetMemeber(otherMember).nowMasterJob.id;
				if (masterJobId == target_masterJobId)
				{
					return false;
				}
			}
		}
		return true;
	}

	//先頭ユニット
	public UserUnitModel GetLeader()
	{
		return member_1;
	}

	//最大数
	public static int MaxParty
	{
		get { return 8; }
	}

	//メンバー最大数
	public static int MaxMember
	{
		get { return 4; }
	}
}

/*
 * Holds a static list of unit models built from JSON; each model reads its fields straight from
 * its own JsonObject on every property access. Set replaces the whole list from a JSON array, and
 * Find and FindAll search that list, returning null or an empty list when nothing matches.
 * Equipment, skills and jobs are resolved by id through the master model lookups each time they
 * are read.
 */
using System.Collections.Generic;

public class UserUnitTempModel : CommonUnitModel
{
	// コンストラクタ
	public UserUnitTempModel (object jsonString)
	{
		this.jsonObject = new JsonObject (jsonString);
	}
	private static List<UserUnitTempModel> list = new List<UserUnitTempModel> ();
	// 検索一致ユニットの取得
	public static UserUnitTempModel Find (System.Predicate<UserUnitTempModel> match)
	{
		return list.Find (match);
	}
	// 検索に一致する全てのユニットリストを返す
	public static List<UserUnitTempModel> FindAll (System.Predicate<UserUnitTempModel> match)
	{
		return list.FindAll (match);
	}
	// ユニットリストの作成
	public static void Set (object jsonString)
	{
		// The old list is dropped first, so units from a previous Set are gone even if the new
		// data yields nothing.
		list = new List<UserUnitTempModel> ();

		JsonObject obj = new JsonObject (jsonString);
		// リストが無かった場合
		if (obj == null) {
			return;
		}
		List<object> jsonList = obj.GetList ();
		for (int i = 0; i < jsonList.Count; i++) {
			list.Add (new UserUnitTempModel (jsonList [i]));
		}
	}
	// つけているスキル
	public override List<MasterSkillModel> addSkills
	{
		get {
			var list = new List<MasterSkillModel>();
			// Ids arrive as a comma-separated string and empty pieces are dropped, so "3,,5" looks
			// up 3 and 5. Ids with no master skill are skipped, and each piece must parse as an
			// int.
			foreach(var skillstr in jsonObject.GetString("add_skills").Split(new char[] { ',' }, System.StringSplitOptions.RemoveEmptyEntries)){
				var skill = MasterSkillModel.Find(x => x.id == int.Parse(skillstr));
				if (skill != null) 
				{
					list.Add(skill);
				}
			}
			return list;
		}
	}
	public override MasterItemModel equip_1
	{
		get {
			// Looks up the master item whose id equals equip_1, giving null when none matches;
			// equip_2 to equip_5 follow the same pattern.
			return MasterItemModel.Find (x => x.id == jsonObject.GetInt ("equip_1"));
		}
	}
	public override MasterItemModel equip_2
	{
		get {
			return MasterItemModel.Find (x => x.id == jsonObject.GetInt ("equip_2"));
		}
	}
	public override MasterItemModel equip_3
	{
		get {
			return MasterItemModel.Find (x => x.id == jsonObject.GetInt ("equip_3"));
		}
	}
	public override MasterItemModel equip_4
	{
		get {
			return MasterItemModel.Find (x => x.id == jsonObject.GetInt ("equip_4"));
		}
	}
	public override MasterItemModel equip_5
	{
		get {
			return MasterItemModel.Find (x => x.id == jsonObject.GetInt ("equip_5"));
		}
	}
	// ユニットのランク
	public override int lv
	{
		get { return jsonObject.GetInt("lv"); }
	}
	public override MasterJobModel nowMasterJob
	{
		get {
			return MasterJobModel.Find (x => x.id == jsonObject.GetInt ("now_job_id"));
		}
	}
	public override MasterJobModel baseMasterJob
	{
		get {
			return MasterJobModel.Find (x => x.id == jsonObject.GetInt ("base_job_id"));
		}
	}
	public override int mainJobLv
	{
		get { return jsonObject.GetInt("now_job_lv"); }
	}
	public override int subJobLv
	{
		get { return jsonObject.GetInt("base_job_lv"); }
	}
}

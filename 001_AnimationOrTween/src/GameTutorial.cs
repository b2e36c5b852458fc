/*
 * Supplies a fixed JSON text holding one temporary tutorial unit record under the key
 * user_unit_temp, with a new string returned on each get.
 */
using CodeStage.AntiCheat.ObscuredTypes;

/// <summary>
/// チュートリアル
/// </summary>
public class GameTutorial
{
	/// <summary>
	/// アンナちゃん
	/// </summary>
	public static string annachan
	{
		get
		{
			// All five equip slots are 0 and every add_ stat is 30.
			return "{\"user_unit_temp\": [{\"id\": 0,\"user_id\": 0,\"user_unit_id\": 0,\"name\": \"アンナ\",\"element\": 6,\"master_unit_id\": 1407,\"base_job_id\": 1407,\"base_job_lv\": 4,\"now_job_id\": 1407,\"now_job_lv\": 4,\"equip_1\": 0,\"equip_2\": 0,\"equip_3\": 0,\"equip_4\": 0,\"equip_5\": 0,\"add_hp\": 30,\"add_mp\": 30,\"add_atk\": 30,\"add_def\": 30,\"add_spd\": 30,\"add_mat\": 30,\"add_mdf\": 30,\"lv\": 50,\"master_personality_id\": 17,\"add_skills\": \"\",\"up_count\": 5,\"crystal\": 0,\"status\": 1,\"update\": \"2016-03-02 15:14:04\",\"create\": \"2016-02-24 21:42:06\",\"player_name\": \"クロス戦士\"}]}";
		}
	}
}

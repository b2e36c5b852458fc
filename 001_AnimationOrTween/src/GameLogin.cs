/*
 * Keeps login-time state in static fields. SettingInfo fills version, maintenance and bonus data
 * from a server object. The properties derive flags such as whether the day changed or whether
 * there is login news to show.
 */
using System.Collections.Generic ;
using System;

/// <summary>
/// ゲームログイン
/// ログインボーナス、次の日かどうかの便利クラス
/// </summary>
public class GameLogin
{
	//	フレンド申請承認ポイント
	public static int							addFrindPoint = 0 ;
	//	フレンド人数
	public static int							friendCount = 0 ;
	//	指定日数ログインボーナス
	public static GameRewardModel				reward = null ;
	//	ランクポイント情報
	public static int							rankPoint = 0 ;
	//	ランクポイント情報
	public static int							rewardRank = -1 ;
	//	最終ログイン日時
	public static DateTime						lastLoginDate = new DateTime(1989, 9, 18);
	//	期間中ログインボーナス
	public static List<GameRewardModel>			bonusRewards = new List<GameRewardModel>() ;
	public static int    						versionStatus   = (int)VersionStatus.NORMAL ;
	public static string 						updateUrl       = string.Empty ;
	public static bool							isMaintenace    = false ;
	public static string						maintenanceTitle= string.Empty ;
	public static string						maintenanceText = string.Empty ;


	//	ログイン日程が異なるかどうか
	public static bool isNextDay {
		get {
			// Example: a last login on the 31st of one month with now on the 1st of the next gives
			// true through the month check. The same year, month and day gives false.
			if ( lastLoginDate.Year == XDate.NowDate.Year && lastLoginDate.Month == XDate.NowDate.Month ) {
				return lastLoginDate.Day != XDate.NowDate.Day;
			} else {
				return true;
			}
		}
	}

	//	ログイン情報が存在するかどうか
	public static bool isLoginInfo {
		get {
			bool sortieroProtectRequest = UserMailModel.GetRequest() != null && UserMailModel.GetRequest().Count > 0 ;
			// Any one source is enough: friend points, a pending mail request, a set rank reward
			// (not -1) or a nonzero rank point.
			return addFrindPoint > 0 || sortieroProtectRequest || rewardRank != -1 || rankPoint != 0 ;
		}
	}
	
	//	ログインボーナス情報が存在するか
	public static bool isLoginBonus {
		get {
			return !CustomList.IsEmpty(bonusRewards) && reward != null;
		}
	}

	//	レビュー中であるかどうか
	public static bool isReview {
		get {
			return GameLogin.versionStatus == (int)VersionStatus.REVIEW ;
		}
	}
	
	//	GameにSettingする
	public static void SettingInfo(JsonObject json) {
		// A null object leaves every field unchanged. Each later key is applied only when present,
		// so missing keys keep their earlier values.
		if (json == null) {
			return;
		} 
		if( json.CheckKey("now_app_status_for_android") ) {
			versionStatus   = json.GetInt("now_app_status_for_android");
		}
		if( json.CheckKey("gp_url") ) {
			updateUrl       = json.GetString("gp_url");
		}
	    if (json.CheckKey("maintenance")) {
			isMaintenace    = json.GetBool("maintenance");
		}
		if( json.CheckKey( "maintenance_title" ) ) {
			maintenanceTitle = json.GetString( "maintenance_title" );
		}
		if( json.CheckKey( "maintenance_text" ) ) {
			maintenanceText = json.GetString( "maintenance_text" );
		}
		var bonusReward = json.GetObject("between_info_login_bonus");
		if(bonusReward != null){
			JsonObject bonusRewardJson = new JsonObject(bonusReward);
			if( bonusRewardJson != null ) {
				// The bonus list is rebuilt only when the section exists. The local reward below
				// is not the static field, which this method leaves as it was.
				bonusRewards = new List<GameRewardModel>();
				List<object> objectList = bonusRewardJson.GetList();
				foreach(object obj in objectList) {
					JsonObject bonusRewardObj = new JsonObject(obj);
					GameRewardModel reward = GameRewardModel.GetReward(bonusRewardObj.GetInt("present_type") , bonusRewardObj.GetInt("present_id"), bonusRewardObj.GetInt("present_value"));
					bonusRewards.Add(reward);
				}
			}
		}
	}
}

/*
 * Holds build settings keyed off the bit flags in type, which decide whether the build counts as
 * develop, release or both. It also holds shared constants, storage paths and per-build values.
 * Each per-build getter tests is_develop first, then is_release, and falls back to a default when
 * neither holds.
 */
using UnityEngine;

public class GameDefine {
	/// <summary>
	/// debugFlg is 1 and releaseFlg is 16, so a type of 17 carries both.
	/// </summary>
	private const int debugFlg   = 0b0001 ;
	private const int releaseFlg = 0b10000 ;

	/// <summary>
	/// With type set to releaseFlg, is_develop is false and is_release is true.
	/// </summary>
	public static int type = releaseFlg ;

	// バトルコマンドのキー (GameBattleUnit.SetCommand: 1=行動, 2=対象, 3=スキルIDかユーザーアイテムID)
	public const int ACTION_TYPE = 1;
	public const int ACTION_ID = 2;
	public const int ITEM_ID = 3;
	// 状態効果のキー (GameBattleUnit.AddEffect: 9=extend)
	public const int EXTEND_ID = 9;
	// 効果タイプ (MasterEffectModel.type, GameBattleCal.Damage)
	public const int EFFECT_TYPE_DAMAGE = 1;
	public const int EFFECT_TYPE_DRAIN = 3;
	public const int EFFECT_TYPE_DAMAGE_HP_MP = 4;
	public const int EFFECT_TYPE_REAL_DAMAGE = 5;
	public const int EFFECT_TYPE_HEAL = 6;
	public const int EFFECT_TYPE_HEAL_MP = 7;
	public const int EFFECT_TYPE_HEAL_HP_RATE = 8;
	public const int EFFECT_TYPE_TAIRYOKUHI = 9;
	public const int EFFECT_TYPE_REVIVE = 13;
	// 状態異常の効果タイプ (CheckEffect の _type)
	public const int EFFECT_TYPE_STATUS = 3;
	public const int EFFECT_TARGET_ENEMY = (int)MasterEffectModel.TargetType.EnemySingle;
	// 属性補正 (GameBattleCal.GetElementRate) と無属性
	public const int EFFECT_RATE_HIGH = 1;
	public const int EFFECT_RATE_LOW = -1;
	public const int EFFECT_NORMAL = 1;
	public const int SKILL_CUTIN_NOT = 0;

	// ユニット種別 (GameBattleUnit.unitType: 2=他プレイヤーのユニット)
	public enum CharaType {
		MERCENARY = 2,
	}
	public static bool is_develop {
		get {
			// Exact match only: a type of 17 makes this false even though the debug bit is set.
			return (type == debugFlg) ;
		}
	}
	public static bool  is_release {
		get {
			return (type == releaseFlg) || is_DevelopAndRelease ;
		}
	}
	public static bool is_DevelopAndRelease {
		get {
			// Example: type 17 gives (17 & 17) == 17, which is true; type 16 gives 16, which is
			// false.
			return ( type & ( debugFlg | releaseFlg ) ) == ( debugFlg | releaseFlg) ;
		}
	}

	/// <summary>
	/// Saved files live under the persistent data folder; only TempPath uses the temporary cache
	/// folder.
	/// </summary>
	public static string ScShPath = Application.persistentDataPath + "/screenshot";
	public static string DataPath = Application.persistentDataPath + "/contents";
	public static string SavePath = Application.persistentDataPath + "/other";
	public static string TempPath = Application.temporaryCachePath + string.Empty;

	public static string ApiUrl {
		get {
			// The result is empty when neither flag holds. Develop and release cannot both hold,
			// since is_develop needs type to be exactly 1.
			string url = string.Empty;

			if(is_develop) { 
				url = "https://test.service.example/index.php";
			}
			if(is_release) {
				url = "https://service.example/index.php";
			}
			return url;
		}
	}
	
	public static string mode = "Android";


	private static string _DlUrl = string.Empty ;
	public static string DlUrl {
		get {
			return _DlUrl;
		}
		set {
			_DlUrl = value;
		}
	}

	public static string AppUrl = "GP_URL" ;

	/// <summary>
	/// Like the getters below, falls back to the develop value when neither flag holds.
	/// </summary>
	public static string app_name {
		get {
			if(is_develop) {
				return "デモリバ";
			}
			if(is_release) {
				return "クロリバ";
			}
			return "デモリバ";
		}
	}

	public static string app_bundle {
		get{
			if(is_develop) return "jp.calrivio.xstxmdevel";
			if(is_release) return "jp.calrivio.xrebirth";
			return "jp.calrivio.xstxmdevel" ;
		}
	} 

	public static string app_android_public_key {
		get {
			if(is_develop) { 
				return "public_key_devel" ;
			}
			if(is_release) {
				return "public_key" ; 
			}
			return "public_key_devel" ; 
		}
	}
	
	/// <summary>
	/// mode picks a branch, but every branch returns the same version string.
	/// </summary>
	public static string app_version {
		get{
			if(is_develop) {
				if( mode == "Android" ) {
					return "1.0.2" ;
				} else {
					return "1.0.2" ;				
				}
			}
			if(is_release) {
				if( mode == "Android" ) {
					return "1.0.2" ;
				} else {
					return "1.0.2" ;			
				}		
			}
			if( mode == "Android" ) {
					return "1.0.2" ;
				} else {
					return "1.0.2" ;				
				}
		}
	}
	
	public static int app_android_version_code {
		get {
			if(is_develop) {
				
				if( mode == "Android" ) {
					return 10201 ;
				} else {
					return 10201 ;				
				}
			}
			if(is_release) {
				if( mode == "Android" ) {
					return 10201 ;
				} else {
					return 10201 ;				
				}		
			}
			// Builds that are neither develop nor release report 0.
			if( mode == "Android" ) {
					return 0 ;
				} else {
					return 0 ;				
				}			
		}
	}

	public static int party_track_id {
		get {
			return 0 ;
		}
	}

	public static string party_track_app_key {
		get {
			return "PARTY_TRACK_APP_KEY" ;
		}
	}

	public static int party_track_regist_id {
		get {
			return 0 ;
		}
	}

	public static int app_driver_site_id {
		get {
			if(is_develop) { 
				return -1 ;
			}
			return -1 ;
		}
	}

	public static string app_driver_site_Key {
		get {
			if(is_develop) { 
				return "APP_DRIVER_SITE_KEY_DEVEL" ;
			}
			return "APP_DRIVER_SITE_KEY" ; 
		}
	}

	public static int app_driver_reward_media_id {
		get {
			if(is_develop) { 
				return 0 ;
			}
			return 0 ;
		}
	}

	public static void SetUpAppDriver() {
		// Develop builds use the tracker's sandbox setup, and every other build uses the normal
		// setup with the same id and key.
		if (is_develop) {
			AppDriver.Android.AppDriverTracker.setupInSandbox (app_driver_site_id, app_driver_site_Key);
		} else {
			AppDriver.Android.AppDriverTracker.setup (app_driver_site_id, app_driver_site_Key);
		}
	}

	/// <summary>
	/// Develop and release get different prefixes, so their saved data keep separate keys.
	/// </summary>
	public static string SaveKeyPrefix {
		get {
			if(is_develop) { 
				return "crossbattle_devel_5" ;
			}
			if(is_release) { 
				return "crossbattle_prod" ;
			}
			return string.Empty ;
		}
	}
}

using UnityEngine;
using Facebook.Unity;

/// <summary>
/// ゲームに使用するプラグイン関数郡
/// </summary>
public class GamePlugin 
{
	static bool isPtInit;

	/// <summary>
	/// 端末バージョン取得関数(-1のときは取得エラー発生中)
	/// </summary>
	public static int deviceVersion 
	{
		get
		{
#if UNITY_ANDROID
			AndroidJavaClass cls_build = new AndroidJavaClass("android.os.Build$VERSION");
			int num=-1;
			try{
				num = cls_build.GetStatic<int>("SDK_INT");
			}
			catch
			{
				num = 0;
			}
#else
			int	num = 0;
#endif
			return num;
		}
	}

	/// <summary>
	/// Partytrackが設定されているか（デベロップは対象外）
	/// </summary>
	static bool isPartytrack
	{
		get{ return !GameDefine.is_develop; }
	}

	/// <summary>
	/// パーティートラック初期化処理（SDK処理）
	/// </summary>
	public static void StartPt()
	{
		if (!isPartytrack)
		{
			return;
		}

		isPtInit = true;
		Partytrack.start (GameDefine.party_track_id, GameDefine.party_track_app_key);
	}

	/// <summary>
	/// パーティートラック追加時の処理
	/// </summary>
	public static void SendRegist()
	{
		if (!isPtInit)
		{
			return;
		}
		Partytrack.sendEvent (GameDefine.party_track_regist_id);
	}

	/// <summary>
	/// パーティートラック課金
	/// </summary>
	/// <param name="masterStone">Master stone.</param>
	public static void SendPayment( MasterStoneModel masterStone )
	{
		if (!isPtInit)
		{
			return;
		}
		Partytrack.sendPayment (masterStone.name, 1, "JPY", masterStone.sell);
	}

	/// <summary>
	/// フェイスブック初期化フラグ
	/// </summary>
	/// <value><c>true</c> if this instance is facebook init; otherwise, <c>false</c>.</value>
	public static bool isFacebookInit
	{
		get{ return FB.IsInitialized; } 
	}

	/// <summary>
	/// フェイスブック初期化処理
	/// </summary>
	public static void InitForFacebook()
	{
		if (deviceVersion < 16)
		{
			return;
		}
		if (isFacebookInit)
		{
			FB.ActivateApp();
		}
		else
		{
			FB.Init(InitCallbackForFacebook, OnHideUnity, null);
		}
	}

	public static void InitCallbackForFacebook()
	{
		if (isFacebookInit)
		{
			FB.ActivateApp();
		}
	}
	
	public static void OnHideUnity(bool isGameShown)
	{
		if(!isGameShown)
		{
		}
	}
}

using System;
using UnityEngine;

public class LobiOffcialCommunity
{
    // LobiのゲームID
    private static string game_id = "xrebirth";

    // アプリ名:　Xrebirthのurlスキームを指定します
    private static string scheme = "jp.calrivio.xrebirth:";

    // Lobi LPのURL
    private static string uri_1
    {
        get
        {
            // {0} takes game_id and {1} the back scheme, filled by string.Format in Open. The
            // scheme goes in unescaped, giving ...?backScheme=jp.calrivio.xrebirth:.
            return "https://web.lobi.co/special/community-lp/{0}?backScheme={1}";
        }
    }

    // Lobi アプリ起動用のURL
    private static string uri_2
    {
        get
        {
            return "lobi://game_community?gameId={0}&backScheme={1}";
        }
    }

    // iOS用 Lobi LPのURL
    private static string uri_ios_1
    {
        get
        {
            // Same template as the Android property, so both platforms format identical URLs.
            return uri_1;
        }
    }

    // iOS用 Lobi アプリ起動用のURL
    private static string uri_ios_2
    {
        get
        {
            return uri_2;
        }
    }

    // iOS用 ペーストボードに渡すURLスキーム
    private static string uri_ios_3
    {
        get
        {
            return "{\"co.lobi.pasteboard.urlscheme\":\"lobi://game_community?gameId={0}\"}";
        }
    }

    // Unityからはアプリを起動できないので、Androidの機能を直接呼ぶ必要がある。
    // Lobiアプリがインストールされていなければ、URLでLPを開く。
    public static void Open()
    {
        // アクティビィティを取得
        using (var current_activity = LobiOffcialCommunity.current_activity)
        // パッケージマネージャー取得
        using (var manager = current_activity.Call<AndroidJavaObject>("getPackageManager"))
        {
            // Stays null if the lookup throws, so an exception is handled the same as a missing
            // app.
            AndroidJavaObject intent = null;

            // Lobiアプリがあるかどうか確認
            try
            {
                // Android returns null here when the package is not installed.
                intent = manager.Call<AndroidJavaObject>("getLaunchIntentForPackage", "com.kayac.nakamap");
            }
            catch (Exception)
            {

            }

            // なければURLを打ち込み
            if (intent == null)
            {
                Application.OpenURL(string.Format(uri_1, game_id, scheme));
            }
            // あれば起動
            else
            {
                intent.Dispose();

                // インテント起動でパラメータURLを元にActivitを起動する
                using (var intent2 = new AndroidJavaObject("android.content.Intent"))
                using (var uri = new AndroidJavaClass("android.net.Uri"))
                {
                    intent2.Call<AndroidJavaObject>("setAction", "android.intent.action.VIEW");
                    intent2.Call<AndroidJavaObject>("setData", uri.CallStatic<AndroidJavaObject>("parse", string.Format(uri_2, game_id, scheme)));
                    current_activity.Call("startActivity", intent2);
                }
            }
        }
    }

    // UnityPlayerクラス取得
    private static AndroidJavaClass unity_player
    {
        get
        {
            // A new Java class reference is made on each access.
            return new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        }
    }

    // 現在のActivity取得
    private static AndroidJavaObject current_activity
    {
        get
        {
            return unity_player.GetStatic<AndroidJavaObject>("currentActivity");
        }
    }
}

using System;
using UnityEngine;

namespace AppDriver.Android
{
    /// <summary>
    /// Static bridge from C# to the AppDriver Java SDK. Every wrapper looks up the Java class again
    /// and fetches the current Unity activity. It passes that activity as the first argument, then
    /// the caller's values unchanged. No result comes back to C# and nothing is checked on this
    /// side. It works only in an Android player that packages the SDK classes. The MODE and
    /// orientation values are plain public static fields, not constants. The orientation strings
    /// match the orientation parameter of openCrossWall and openInterstitial.
    /// </summary>
    public class AppDriverTracker : MonoBehaviour
    {
        /// <summary>
        /// モード：リワード
        /// </summary>
        public static int MODE_REWORD = 0;
        /// <summary>
        /// モード：プロモーション
        /// </summary>
        public static int MODE_PROMOTION = 1;
        /// <summary>
        /// モード：ジャイロ
        /// </summary>
        public static int MODE_GYRO = 2;

        /// <summary>
        /// 方向：横向き
        /// </summary>
        public static string REWARD_LANDSCAPE = "landscape";
        /// <summary>
        /// 方向：縦向き
        /// </summary>
        public static string REWARD_PORTRAIT = "portrait";

        /// <summary>
        /// ADAService取得.
        /// </summary>
        private static AndroidJavaClass getADAService()
        {
            // The Java class is found by its full name at run time, so a renamed package or an SDK
            // left out of the build fails at the call, not at compile time. CallStatic picks the
            // Java overload from the C# argument types: int to int, float to float, string to
            // java.lang.String, AndroidJavaObject to its own Java type. Changing a parameter type
            // here, say price from float to double, asks for a different Java signature.
            return new AndroidJavaClass("net.adways.appdriver.sdk.ADAService");
        }

        /// <summary>
        /// Activity取得.
        /// </summary>
        private static AndroidJavaObject getActivity()
        {
            // UnityPlayer.currentActivity is the activity hosting the Unity player. It is read on
            // every call rather than cached, so each SDK call gets whatever activity is current at
            // that moment.
            AndroidJavaClass player = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            return player.GetStatic<AndroidJavaObject>("currentActivity");

        }
        
        // ------------------------
        // 初期化
        // ------------------------
        
        /// <summary>
        /// 初期化.
        /// </summary>
        /// <param name="id">アプリID</param>
        /// <param name="key">連携キー</param>
        public static void setup(int id, String key)
        {
            // Android APIのsetupメソッドを呼ぶ
            getADAService().CallStatic("setup", getActivity(), id, key);
        }

        /// <summary>
        /// 初期化.
        /// </summary>
        /// <param name="id">アプリID</param>
        /// <param name="key">連携キー</param>
        /// <param name="opt">AppDriverOptionクラス</param>
        public static void setup(int id, String key, AndroidJavaObject opt)
        {
            // オプションと共にAndroid APIのsetupメソッドを呼ぶ
            getADAService().CallStatic("setup", getActivity(), id, key, opt);
        }

        /// <summary>
        /// 初期化（サンドボックス使用）.
        /// </summary>
        /// <param name="id">アプリID</param>
        /// <param name="key">連携キー</param>
        public static void setupInSandbox(int id, String key)
        {
            // Android APIのsetupInSandboxメソッドを呼ぶ
            getADAService().CallStatic("setupInSandbox", getActivity(), id, key);
        }

        /// <summary>
        /// 初期化（サンドボックス使用）.
        /// </summary>
        /// <param name="id">アプリID</param>
        /// <param name="key">連携キー</param>
        /// <param name="opt">AppDriverOptionクラス</param>
        public static void setupInSandbox(int id, String key, AndroidJavaObject opt)
        {
            // Android APIのsetupInSandboxメソッドを呼ぶ
            getADAService().CallStatic("setupInSandbox", getActivity(), id, key, opt);
        }

        // ------------------------
        // 成果報告系
        // ------------------------

        /// <summary>
        /// 成果報告.
        /// </summary>
        /// <param name="thanks">サーバからのお知らせのメッセージを表示するかどうか</param>
        public static void achieve(String thanks)
        {
            // Android APIのachieveメソッドを呼ぶ
            getADAService().CallStatic("achieve", getActivity(), thanks);
        }

        /// <summary>
        /// Child成果報告.
        /// </summary>
        /// <param name="thanks">サーバからのお知らせのメッセージを表示するかどうか</param>
        public static void childAchieve(String thanks)
        {
            // Android APIのchildAchieveメソッドを呼ぶ
            getADAService().CallStatic("childAchieve", getActivity(), thanks);
        }

        /// <summary>
        /// Child成果報告.
        /// </summary>
        /// <param name="thanks">サーバからのお知らせのメッセージを表示するかどうか</param>
        /// <param name="parentThanks">Multi成果報告のお知らせのメッセージを表示するかどうか</param>
        public static void childAchieve(String thanks, String parentThanks)
        {
            // Android APIのchildAchieveメソッドを呼ぶ
            getADAService().CallStatic("childAchieve", getActivity(), thanks, parentThanks);
        }

        /// <summary>
        /// Multi成果報告.
        /// </summary>
        /// <param name="thanks">サーバからのお知らせのメッセージを表示するかどうか</param>
        public static void multiAchieve(String thanks)
        {
            // Android APIのmultiAchieveメソッドを呼ぶ
            getADAService().CallStatic("multiAchieve", getActivity(), thanks);
        }

        /// <summary>
        /// アプリ内課金成果報告.
        /// </summary>
        /// <param name="transId">トランザクションID</param>
        /// <param name="productId">プロダクトID</param>
        /// <param name="price">価格</param>
        /// <param name="quantity">個数</param>
        /// <param name="currency">通貨</param>
        public static void payInApp(String transId, String productId, float price, int quantity, String currency)
        {
            // Android APIのpayInAppメソッドを呼ぶ
            getADAService().CallStatic("payInApp", getActivity(), transId, productId, price, quantity, currency);
        }

        // ------------------------
        // 埋め込みウォール系
        // ------------------------

        /// <summary>
        /// 直接クリック実行.
        /// </summary>
        /// <param name="mediaId">媒体ID</param>
        /// <param name="identifier">端末識別子</param>
        /// <param name="campaignId">キャンペーンID</param>
        public static void executeDirectClick(int mediaId, String identifier, int campaignId)
        {
            // Android APIのexecuteDirectClickメソッドを呼ぶ
            getADAService().CallStatic("executeDirectClick", getActivity(), mediaId, identifier, campaignId);
        }

        /// <summary>
        /// オファーウォールレイアウト取得
        /// </summary>
        /// <param name="mediaId">媒体ID</param>
        /// <param name="identifier">端末識別子</param>
        public static void getOfferWallLayout(int mediaId, String identifier)
        {
            // Android APIのgetOfferWallLayoutメソッドを呼ぶ
            getADAService().CallStatic("getOfferWallLayout", getActivity(), mediaId, identifier);
        }

        /// <summary>
        /// 課金成果報告.
        /// </summary>
        /// <param name="thanks">サーバからのお知らせのメッセージを表示するかどうか</param>
        public static void monthlyIn(String thanks)
        {
            // Android APIのmonthlyInメソッドを呼ぶ
            getADAService().CallStatic("monthlyIn", getActivity(), thanks);
        }

        /// <summary>
        /// 解約成果報告.
        /// </summary>
        /// <param name="thanks">サーバからのお知らせのメッセージを表示するかどうか</param>
        public static void monthlyOut(String thanks)
        {
            // Android APIのmonthlyOutメソッドを呼ぶ
            getADAService().CallStatic("monthlyOut", getActivity(), thanks);
        }
        
        /// <summary>
        /// クロスウォール起動.
        /// </summary>
        /// <param name="mediaId">媒体ID</param>
        public static void openCrossWall(int mediaId)
        {
            // Android APIのopenCrossWallメソッドを呼ぶ
            getADAService().CallStatic("openCrossWall", getActivity(), mediaId);
        }

        /// <summary>
        /// クロスウォール起動.
        /// </summary>
        /// <param name="mediaId">媒体ID</param>
        /// <param name="orientation">表示方向 landscape／portrait</param>
        public static void openCrossWall(int mediaId, String orientation)
        {
            // Android APIのopenCrossWallメソッドを呼ぶ
            getADAService().CallStatic("openCrossWall", getActivity(), mediaId, orientation);
        }
        
        /// <summary>
        /// インタースティシャル表示.
        /// </summary>
        /// <param name="mediaId">媒体ID</param>
        public static void openInterstitial(int mediaId)
        {
            // Android APIのopenInterstitialメソッドを呼ぶ
            getADAService().CallStatic("openInterstitial", getActivity(), mediaId);
        }

        /// <summary>
        /// インタースティシャル表示.
        /// </summary>
        /// <param name="mediaId">媒体ID</param>
        /// <param name="orientation">表示方向 landscape／portrait</param>
        public static void openInterstitial(int mediaId, String orientation)
        {
            // Android APIのopenInterstitialメソッドを呼ぶ
            getADAService().CallStatic("openInterstitial", getActivity(), mediaId, orientation);
        }

        /// <summary>
        /// オファーウォール起動.
        /// </summary>
        /// <param name="mediaId">媒体ID</param>
        /// <param name="identifier">端末識別子</param>
        public static void openOfferWall(int mediaId, String identifier)
        {
            // Android APIのopenOfferWallメソッドを呼ぶ
            getADAService().CallStatic("openOfferWall", getActivity(), mediaId, identifier);
        }

        /// <summary>
        /// オファーウォール詳細起動
        /// </summary>
        /// <param name="mediaId">媒体ID</param>
        /// <param name="identifier">端末識別子</param>
        /// <param name="campaignId">キャンペーンID</param>
        public static void openOfferWallDetail(int mediaId, String identifier, int campaignId)
        {
            // Android APIのopenOfferWallDetailメソッドを呼ぶ
            getADAService().CallStatic("openOfferWallDetail", getActivity(), mediaId, identifier, campaignId);
        }

		/// <summary>
		/// アイテム購入オプション付きでオファーウォール起動
		/// </summary>
		/// <param name="mediaId">媒体ID</param>
		/// <param name="identifier">端末識別子</param>
		/// <param name="itemIdentifier">アイテム識別子</param>
		/// <param name="itemPrice">アイテム価格</param>
		/// <param name="itemName">アイテム名</param>
		/// <param name="itemImage">アイテム画像</param>
		public static void openOfferWallItemOption(int mediaId, String identifier, String itemIdentifier, int itemPrice, String itemName, String itemImage)
		{
			// Android APIのopenOfferWallItemOptionメソッドを呼ぶ
			getADAService().CallStatic("openOfferWallItemOption", getActivity(), mediaId, identifier, itemIdentifier, itemPrice, itemName, itemImage);
		}
    }
}

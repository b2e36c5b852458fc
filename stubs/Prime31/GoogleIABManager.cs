// Stand-in for Prime31's Google Play billing plug-in: GoogleIABManager (the store's answers as events, raised on a later frame as the device's are); plain: it answers unpaid.
using System;
using System.Collections.Generic;
using UnityEngine;

public class GoogleIABManager : MonoBehaviour
{
	const string NotSupported = "billing not supported (stand-in)";
	const int BillingUnavailable = 3;

	// the game subscribes to these; an unpaid store never raises them
#pragma warning disable CS0067
	public static event Action billingSupportedEvent;
	public static event Action<string> billingNotSupportedEvent;
	public static event Action<List<GooglePurchase>, List<GoogleSkuInfo>> queryInventorySucceededEvent;
	public static event Action<string> queryInventoryFailedEvent;
	public static event Action<string, string> purchaseCompleteAwaitingVerificationEvent;
	public static event Action<GooglePurchase> purchaseSucceededEvent;
	public static event Action<string, int> purchaseFailedEvent;
	public static event Action<GooglePurchase> consumePurchaseSucceededEvent;
	public static event Action<string> consumePurchaseFailedEvent;
#pragma warning restore CS0067

	static readonly Queue<Action> answers = new Queue<Action>();
	static GoogleIABManager instance;

	internal static void AnswerNotSupported(string request)
	{
		switch (request) {
		case "init": Post(() => { if (billingNotSupportedEvent != null) billingNotSupportedEvent(NotSupported); }); break;
		case "purchase": Post(() => { if (purchaseFailedEvent != null) purchaseFailedEvent(NotSupported, BillingUnavailable); }); break;
		case "consume": Post(() => { if (consumePurchaseFailedEvent != null) consumePurchaseFailedEvent(NotSupported); }); break;
		case "query": Post(() => { if (queryInventoryFailedEvent != null) queryInventoryFailedEvent(NotSupported); }); break;
		}
	}

	// Only for a test: the store reports the product bought, as a real purchase would.
	public static void ReportPurchaseForTest(string productId, string signature, string originalJson)
	{
		GooglePurchase purchase = new GooglePurchase { productId = productId, signature = signature, originalJson = originalJson };
		Post(() => { if (purchaseSucceededEvent != null) purchaseSucceededEvent(purchase); });
	}

	static void Post(Action answer)
	{
		if (instance == null) {
			GameObject go = new GameObject("GoogleIABManager");
			DontDestroyOnLoad(go);
			instance = go.AddComponent<GoogleIABManager>();
		}
		answers.Enqueue(answer);
	}

	void Update()
	{
		while (answers.Count > 0) {
			answers.Dequeue()();
		}
	}
}

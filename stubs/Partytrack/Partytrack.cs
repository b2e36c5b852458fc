// Stand-in for the Partytrack ad-tracking SDK: Partytrack (start, sendEvent, sendPayment); plain: it logs and sends nothing.
using UnityEngine;

public static class Partytrack
{
	public static void start(int appId, string appKey)
	{
		Debug.Log("Partytrack.start " + appId + " (stand-in)");
	}

	public static void sendEvent(int eventId)
	{
		Debug.Log("Partytrack.sendEvent " + eventId + " (stand-in)");
	}

	public static void sendPayment(string itemName, float itemNum, string currency, double price)
	{
		Debug.Log("Partytrack.sendPayment " + itemName + " x" + itemNum + " " + price + " " + currency + " (stand-in)");
	}
}

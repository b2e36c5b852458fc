// Stand-in for Prime31's Google Play billing plug-in: GoogleIAB; a billing service, plain: billing is not supported, so every request is answered failed.
using UnityEngine;

public static class GoogleIAB
{
	public static void init(string publicKey)
	{
		GoogleIABManager.AnswerNotSupported("init");
	}

	public static void purchaseProduct(string sku)
	{
		Debug.Log("GoogleIAB.purchaseProduct " + sku);
		GoogleIABManager.AnswerNotSupported("purchase");
	}

	public static void consumeProduct(string sku)
	{
		GoogleIABManager.AnswerNotSupported("consume");
	}

	public static void queryInventory(string[] skus)
	{
		GoogleIABManager.AnswerNotSupported("query");
	}
}

/*
 * Checks how GamePay's status moves through purchase, consume and restore as frames advance. It
 * also checks that a purchase reported through GoogleIABManager keeps its product, receipt and
 * signature. Each test calls pay.Reset before starting a flow.
 */
using UnityEngine;
using Xunit;

public class GamePayTests
{
	public GamePayTests()
	{
		Engine.Reset();
	}

	[Fact]
	public void PurchaseEndsUnpaid()
	{
		GamePay pay = GamePay.instance;
		// Three frames with no stop condition leave the product list unloaded.
		Engine.Run(3, () => false);
		Assert.False(pay.isProductLoad);
		Assert.False(pay.isProduct);
		pay.Reset();
		pay.ExecutePurchase("stone_100");
		Assert.Equal(GamePay.Status.ExecuteForPurchase, pay.paymentStatus);
		Engine.Run(3, () => false);
		Assert.Equal(GamePay.Status.FailedForPurchase, pay.paymentStatus);
		// The failed purchase keeps the product id but leaves an empty receipt.
		Assert.Equal(3, pay.response);
		Assert.Equal("stone_100", pay.purchaseProductId);
		Assert.Equal(string.Empty, pay.purchaseReceipt);
		pay.ExecuteConsume();
		Engine.Run(3, () => false);
		Assert.Equal(GamePay.Status.FailedForConsume, pay.paymentStatus);
	}

	[Fact]
	public void ReportedPurchaseKeepsReceiptForServer()
	{
		GamePay pay = GamePay.instance;
		pay.Reset();
		GoogleIABManager.ReportPurchaseForTest("stone_500", "sig==", "{\"orderId\":\"A1\"}");
		Engine.Run(3, () => false);
		Assert.Equal(GamePay.Status.SuccessForPurchase, pay.paymentStatus);
		Assert.Equal("stone_500", pay.purchaseProductId);
		// The signature is kept in PlayerPrefs, while the receipt stays on the instance.
		Assert.Equal("sig==", PlayerPrefs.GetString("purchase_signature"));
		Assert.Equal("{\"orderId\":\"A1\"}", pay.purchaseReceipt);
		pay.ExecuteRestore("stone_500");
		Engine.Run(3, () => false);
		Assert.Equal(GamePay.Status.FailedForRestore, pay.paymentStatus);
		// A failed restore leaves the earlier receipt in place.
		Assert.Equal("{\"orderId\":\"A1\"}", pay.purchaseReceipt);
	}
}

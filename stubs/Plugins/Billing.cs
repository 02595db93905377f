// Stand-in for the Android in-app billing plugin. It answers unpaid: billing is reported as
// supported, every purchase fails and a restore brings back nothing. It never writes a purchase.
// Answers come on the next frame, as the store's callbacks would; a purchase's a second (50 frames) later.
using System;
using UnityEngine;

public static class IABAndroidManager
{
	public static event Action<bool> billingSupportedEvent;
	public static event Action<string, string> purchaseSignatureVerifiedEvent;
	public static event Action<string> purchaseSucceededEvent;
	public static event Action<string> purchaseCancelledEvent;
	public static event Action<string> purchaseRefundedEvent;
	public static event Action<string> purchaseFailedEvent;
	public static event Action transactionsRestoredEvent;
	public static event Action<string> transactionRestoreFailedEvent;

	internal static void Supported(bool supported) { if (billingSupportedEvent != null) billingSupportedEvent(supported); }
	internal static void Failed(string productId) { if (purchaseFailedEvent != null) purchaseFailedEvent(productId); }
	internal static void Restored() { if (transactionsRestoredEvent != null) transactionsRestoredEvent(); }
}

public static class IABAndroid
{
	public static void init(string publicKey)
	{
		Host.Write("Billing: init");
		Host.Post(() => IABAndroidManager.Supported(true));
	}

	public static void purchaseProduct(string productId)
	{
		Host.Write("Billing: purchase " + productId);
		Host.Post(() => IABAndroidManager.Failed(productId), 50);
	}

	public static void restoreTransactions()
	{
		Host.Write("Billing: restore transactions");
		Host.Post(IABAndroidManager.Restored);
	}
}

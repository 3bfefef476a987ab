// Stand-in for the Google Play billing plug-in: it answers unpaid unless a test's own call has set a purchase.
using System;
using UnityEngine;

namespace ObveZa.Android.Billing
{
	public class GooglePurchase
	{
		public string productId;
		public string orderId;
	}

	public static class BillingManager
	{
		// Set only by a test: when not null, PurchaseProduct answers paid with it.
		public static GooglePurchase testPurchase;

		public static void Initialize(string publicKey, Action onSuccess, Action onFailure)
		{
			Debug.Log("BillingManager.Initialize");
			onSuccess();
		}

		public static void PurchaseProduct(string productId, Action<GooglePurchase> onSuccess, Action onFailure)
		{
			Debug.Log("BillingManager.PurchaseProduct " + productId);
			if (testPurchase != null) {
				onSuccess(testPurchase);
			} else {
				onFailure();
			}
		}
	}
}

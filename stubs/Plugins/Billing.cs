// Stand-in for the in-app billing part of the Android native plugin. Billing is not rebuilt: every
// purchase is answered unpaid (ActionProductPurchased with IsSuccess false), and no call can make
// it answer paid.
using System;
using System.Collections.Generic;
using SA.Common.Models;
using UnityEngine;

namespace SA.Common.Models
{
	public class BillingResult
	{
		public readonly int Response;
		public readonly string Message;
		public readonly GooglePurchaseTemplate Purchase;

		public BillingResult(int response, string message, GooglePurchaseTemplate purchase)
		{
			Response = response;
			Message = message;
			Purchase = purchase;
		}

		public bool IsSuccess { get { return Response == 0; } }
	}
}

public class GoogleProductTemplate
{
	public string Title, OriginalJson, LocalizedPrice, PriceCurrencyCode;
	public bool IsOpen;
}

public class GooglePurchaseTemplate
{
	public string SKU;
}

public class AndroidInventory
{
	public readonly List<GoogleProductTemplate> Products = new List<GoogleProductTemplate>();
}

public class AndroidInAppPurchaseManager
{
	/// <summary>Billing's answer for a purchase the user did not pay.</summary>
	public const int BILLING_RESPONSE_RESULT_USER_CANCELED = 1;

	public static readonly AndroidInAppPurchaseManager Client = new AndroidInAppPurchaseManager();

	public static event Action<BillingResult> ActionProductPurchased = delegate { };
	public static event Action<BillingResult> ActionBillingSetupFinished = delegate { };
	public static event Action<BillingResult> ActionRetrieveProducsFinished = delegate { };

	public readonly AndroidInventory Inventory = new AndroidInventory();

	public void RetrieveProducDetails()
	{
		ActionRetrieveProducsFinished(new BillingResult(0, "no products", null));
	}

	public void Purchase(string sku)
	{
		Debug.Log("Billing: purchase of " + sku + " not paid");
		ActionProductPurchased(new BillingResult(BILLING_RESPONSE_RESULT_USER_CANCELED, "not paid", new GooglePurchaseTemplate { SKU = sku }));
	}
}

public class AN_PackageCheckResult { }

public static class AndroidNativeUtility
{
	public static event Action<AN_PackageCheckResult> OnPackageCheckResult = delegate { };
}

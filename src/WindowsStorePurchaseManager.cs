/*
 * Implements purchases on the Windows Store through Prime31 MetroStore in two steps. A successful
 * purchase is reported as a consumable fulfillment with its transaction id, and only a Succeeded
 * fulfillment raises PurchasedProduct. A failure at either step raises Error and sends a
 * SlibBridge event. Once listings load, unfulfilled consumables are fulfilled the same way.
 */
using System;
using Prime31.MetroStore;

public class WindowsStorePurchaseManager : PurchaseManager
{
	private ListingInformation listingInformation;

	public WindowsStorePurchaseManager(bool test)
	{
		this.Test = test;
	}

	public bool Test { get; set; }

	public override string GetProductPriceById(string sku)
	{
		try
		{
			ProductListing productListing;
			if (this.listingInformation != null && this.listingInformation.productListings != null && this.listingInformation.productListings.TryGetValue(sku, out productListing))
			{
				return productListing.formattedPrice;
			}
		}
		catch
		{
		}

		return string.Empty;
	}

	public override void Purchase(string sku)
	{
		Prime31.MetroStore.Store.requestProductPurchase(sku, (purchaseResults, error) => this.RequestProductPurchaseFinish(sku, purchaseResults, error));
	}

	protected override void Init()
	{
		if (this.Test)
		{
			// Test mode reads license.xml and skips the separate license request.
			Prime31.MetroStore.Store.loadTestingLicenseXmlFile("license.xml", this.SetListing);
		}
		else
		{
			Prime31.MetroStore.Store.getLicenseInformation();
			Prime31.MetroStore.Store.loadListingInformation(this.SetListing);
		}
	}

	private void AfterProductFulfillment(string sku, FulfillmentResult result, Exception exception)
	{
		if (exception == null && result == Prime31.MetroStore.FulfillmentResult.Succeeded)
		{
			this.OnPurchasedProduct(sku);
		}
		else
		{
			this.OnError();
			SlibBridge.SendEvent("Failed to consume product", (long)SlibActions.SEND_PROBLEM);
		}
	}

	private void RequestProductPurchaseFinish(string sku, PurchaseResults purchaseResults, Exception error)
	{
		// Success needs both a null error and a Succeeded status; any other status counts as a
		// failed purchase.
		if (error == null && purchaseResults.status == ProductPurchaseStatus.Succeeded)
		{
			Prime31.MetroStore.Store.reportConsumableFulfillment(
				sku,
				purchaseResults.transactionId,
				(result, exception) => this.AfterProductFulfillment(sku, result, exception));
		}
		else
		{
			this.OnError();
			SlibBridge.SendEvent("Failed to purchase product", (long)SlibActions.SEND_EMAIL);
		}
	}

	private void SetListing(ListingInformation info)
	{
		this.listingInformation = info;

		if (info != null && info.productListings != null)
		{
			this.IsInited = true;
			// A product this callback receives goes through the same fulfillment path, so it is
			// raised as PurchasedProduct just like a new purchase. A load error is ignored.
			Prime31.MetroStore.Store.loadUnfulfilledConsumables((product, exception) =>
			{
				if (exception == null)
				{
					Prime31.MetroStore.Store.reportConsumableFulfillment(
						product.productId,
						product.transactionId,
						(result, error) => this.AfterProductFulfillment(product.productId, result, error));
				}
			});
		}
	}
}

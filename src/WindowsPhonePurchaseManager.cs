/*
 * Implements purchases on the Windows Phone store through the Prime31 WinPhoneStore plugin. Init
 * optionally loads a generated test listing, then requests license and listing information.
 * SetListing stores the listing and marks the manager initialized once product listings exist. A
 * purchase whose callback reports no error is reported as fulfilled and raised as
 * PurchasedProduct; an error raises Error and sends a SlibBridge event.
 */
using System;
using Prime31.WinPhoneStore;

public class WindowsPhonePurchaseManager : PurchaseManager
{
	private ListingInformation listingInformation;

	public WindowsPhonePurchaseManager(bool test)
	{
		this.Test = test;
	}

	public bool Test { get; set; }

	public override string GetProductPriceById(string sku)
	{
		try
		{
			ProductListing productListing;
			// Returns an empty string when the listings have not arrived, the SKU is not listed,
			// or the lookup throws.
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
		// Only the error argument decides success; purchaseResults is ignored.
		Prime31.WinPhoneStore.Store.requestProductPurchase(sku, (purchaseResults, error) => this.RequestProductPurchaseFinish(sku, error));
	}

	protected override void Init()
	{
		if (this.Test)
		{
			// Test mode builds ProductListings XML from GetTestProduct entries and loads it before
			// the license and listing requests that follow.
			string xml =
				"<?xml version=\"1.0\"?><ProductListings>" +
				GetTestProduct("coins_1", "1.99") +
				GetTestProduct("coins_2", "2.99") +
				GetTestProduct("coins_3", "3.99") +
				GetTestProduct("coins_4", "4.99") +
				GetTestProduct("coins_5", "5.99") +
				GetTestProduct("coins_6", "6.99") +

				GetTestProduct("dozer_coins_1", "0.99") +
				GetTestProduct("dozer_coins_2", "1.99") +
				GetTestProduct("dozer_coins_3", "2.99") +
				GetTestProduct("dozer_coins_4", "3.99") +
				"</ProductListings>";

			Prime31.WinPhoneStore.Store.loadTestingLicenseXml(xml);
		}

		Prime31.WinPhoneStore.Store.getLicenseInformation();
		Prime31.WinPhoneStore.Store.loadListingInformation(this.SetListing);
		
	}

	private void AfterProductFulfillment(string sku)
	{
		this.OnPurchasedProduct(sku);
	}

	private string GetTestProduct(string name, string price)
	{
		// Example: ("coins_1", "1.99") yields a consumable ProductListing keyed and identified as
		// coins_1, with FormattedPrice $1.99.
		return string.Format("<ProductListing Key=\"{0}\" Purchased=\"false\" Fulfilled=\"false\">", name) +
						"<Name>Test Consumable Product</Name><Description>A sample product listing</Description>" +
						string.Format("<ProductId>{0}</ProductId>", name) +
						"<ProductType>Consumable</ProductType>" +
						string.Format("<FormattedPrice>${0}</FormattedPrice>", price) +
						"<ImageUri></ImageUri><Keywords>test;product</Keywords><Tag>Additional text</Tag></ProductListing>";
	}

	private void RequestProductPurchaseFinish(string sku, Exception error)
	{
		if (error == null)
		{
			Prime31.WinPhoneStore.Store.reportProductFulfillment(sku);
			AfterProductFulfillment(sku);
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
		}
	}
}

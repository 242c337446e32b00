// Stand-in for Prime31's Windows Phone store plug-in (Prime31.WinPhoneStore): answers on the next
// frame. The listing holds the products of the testing license XML the app loaded (none without
// it), and every purchase comes back unpaid: its callback gets an error. Nothing here turns a
// purchase into a paid one.
using System;
using System.Collections.Generic;

namespace Prime31.WinPhoneStore
{
    public static class Store
    {
        private static Dictionary<string, string> testingListings = new Dictionary<string, string>();

        public static void loadTestingLicenseXml(string xml)
        {
            testingListings = StoreAnswers.ReadListings(xml);
        }

        public static void getLicenseInformation()
        {
        }

        public static void loadListingInformation(Action<ListingInformation> completionHandler)
        {
            ListingInformation listing = new ListingInformation();
            foreach (KeyValuePair<string, string> product in testingListings)
                listing.productListings[product.Key] = new ProductListing(product.Value);
            StoreAnswers.Later(() => completionHandler(listing));
        }

        /// <summary>The callback gets the receipt, or an error: here always the error of an unpaid purchase.</summary>
        public static void requestProductPurchase(string productId, Action<string, Exception> completionHandler)
        {
            Exception error = new InvalidOperationException("The purchase of " + productId + " was not paid.");
            StoreAnswers.Later(() => completionHandler(null, error));
        }

        public static void reportProductFulfillment(string productId)
        {
        }
    }

    public class ListingInformation
    {
        internal ListingInformation()
        {
            productListings = new Dictionary<string, ProductListing>();
        }

        public Dictionary<string, ProductListing> productListings { get; private set; }
    }

    public class ProductListing
    {
        internal ProductListing(string formattedPrice)
        {
            this.formattedPrice = formattedPrice;
        }

        public string formattedPrice { get; private set; }
    }
}

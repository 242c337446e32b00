// Stand-in for Prime31's Windows Store plug-in (Prime31.MetroStore): answers on the next frame. The
// listing holds the products of the testing license file when the app loads one that exists
// (none otherwise), there are no unfulfilled consumables, and every purchase comes back unpaid:
// PurchaseResults with the status NotPurchased. Nothing here turns a purchase into a paid one.
using System;
using System.Collections.Generic;
using System.IO;

namespace Prime31.MetroStore
{
    public static class Store
    {
        public static void loadTestingLicenseXmlFile(string file, Action<ListingInformation> completionHandler)
        {
            ListingInformation listing = new ListingInformation();
            if (File.Exists(file))
                foreach (KeyValuePair<string, string> product in StoreAnswers.ReadListings(File.ReadAllText(file)))
                    listing.productListings[product.Key] = new ProductListing(product.Value);
            StoreAnswers.Later(() => completionHandler(listing));
        }

        public static void getLicenseInformation()
        {
        }

        public static void loadListingInformation(Action<ListingInformation> completionHandler)
        {
            ListingInformation listing = new ListingInformation();
            StoreAnswers.Later(() => completionHandler(listing));
        }

        public static void loadUnfulfilledConsumables(Action<UnfulfilledConsumable, Exception> completionHandler)
        {
        }

        public static void requestProductPurchase(string productId, Action<PurchaseResults, Exception> completionHandler)
        {
            PurchaseResults results = new PurchaseResults(ProductPurchaseStatus.NotPurchased, Guid.Empty);
            StoreAnswers.Later(() => completionHandler(results, null));
        }

        /// <summary>Nothing unpaid is there to fulfill.</summary>
        public static void reportConsumableFulfillment(string productId, Guid transactionId, Action<FulfillmentResult, Exception> completionHandler)
        {
            StoreAnswers.Later(() => completionHandler(FulfillmentResult.NothingToFulfill, null));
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

    public class PurchaseResults
    {
        internal PurchaseResults(ProductPurchaseStatus status, Guid transactionId)
        {
            this.status = status;
            this.transactionId = transactionId;
        }

        public ProductPurchaseStatus status { get; private set; }

        public Guid transactionId { get; private set; }
    }

    /// <summary>A consumable bought but not yet reported fulfilled.</summary>
    public class UnfulfilledConsumable
    {
        private UnfulfilledConsumable()
        {
        }

        public string productId { get; private set; }

        public Guid transactionId { get; private set; }
    }

    public enum ProductPurchaseStatus
    {
        Succeeded,
        NotPurchased
    }

    public enum FulfillmentResult
    {
        Succeeded,
        NothingToFulfill
    }
}

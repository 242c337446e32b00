/*
 * Connects the shared purchase flow to the Android billing plugin's event-driven API. Init adds
 * the purchase, consume and setup listeners, then calls loadStore. A successful setup requests
 * product details, and IsInited becomes true only once those details arrive. A purchase runs
 * purchase, then on_product_purchased, then consume, then on_product_consumed, and only the
 * consumed event passes the SKU to OnPurchasedProduct. Each failure sends a message to SlibBridge
 * with one of the four error codes, and the purchase and consume failures also call OnError.
 */
using System;
using UnionAssets.FLE;

public class AndroidPurchaseManager : PurchaseManager
{
    /// <summary>
    /// Numeric codes sent with SlibBridge.SendEvent so each failing stage can be told apart; 107 is
    /// also the purchase code in IOSPurchaseManager.
    /// </summary>
    private const long BillingConnectionErrorCode = 105;
    private const long ConsumeErrorCode = 106;
    private const long PurchaseErrorCode = 107;
    private const long RetrieveProductsErrorCode = 108;

    public override string GetProductPriceById(string sku)
    {
        // Returns an empty string when the inventory has no details for the sku, for example
        // before product retrieval has succeeded.
        var product = AndroidInAppPurchaseManager.instance.inventory.GetProductDetails(sku);

        return product != null ? product.price : String.Empty;
    }

    public override void Purchase(string sku)
    {
        // The outcome comes back later through the on_product_purchased listener, not from this
        // call.
        AndroidInAppPurchaseManager.instance.purchase(sku);
    }

    protected override void Init()
    {
        // All three listeners are added before loadStore is called, so the handlers are in place
        // when the plugin raises its events.
        AndroidInAppPurchaseManager.instance.addEventListener(
            "on_product_purchased",
            OnProductPurchased);

        AndroidInAppPurchaseManager.instance.addEventListener(
           "on_product_consumed",
           OnProductConsumed);

        AndroidInAppPurchaseManager.instance.addEventListener(
            "on_billing_setup_finished",
            OnBillingConnected);

        AndroidInAppPurchaseManager.instance.loadStore();
    }

    private void OnBillingConnected(CEvent e)
    {
        var result = e.data as BillingResult;

        // The setup listener is removed on its first event, so later setup events no longer reach
        // this handler or request products again.
        AndroidInAppPurchaseManager.instance.removeEventListener(
            "on_billing_setup_finished",
            OnBillingConnected);

        if (result != null && result.isSuccess)
        {
            // The product listener is added only after a successful connection, and before
            // retrieveProducDetails is called.
            AndroidInAppPurchaseManager.instance.addEventListener(
                "on_retrieve_produc_finished",
                OnRetriveProductsFinised);

            AndroidInAppPurchaseManager.instance.retrieveProducDetails();
        }
        else
        {
            // result is null when e.data is missing or is not a BillingResult, so the message
            // carries no message or response details.
            if (result == null)
            {
                Logger.LogError("Erorr while billing initialization ", "BILLING");
                SlibBridge.SendEvent("Error during billing connection", BillingConnectionErrorCode);
            }
            else
            {
                Logger.LogError("Erorr while billing initialization " + result.message + string.Format("Response {0}", result.response), "BILLING");

                SlibBridge.SendEvent(
                    "Error during billing connection" + result.message +
                    string.Format("Response {0}", result.response),
                    BillingConnectionErrorCode);
            }
        }
    }

    private void OnProductConsumed(CEvent e)
    {
        var result = e.data as BillingResult;

        // A successful consume completes the purchase, and the SKU comes from the purchase
        // attached to the result.
        if (result != null && result.isSuccess)
        {
            OnPurchasedProduct(result.purchase.SKU);
        }
        else
        {
            // OnError runs before the failure is reported, on both the null and the unsuccessful
            // path.
            OnError();

            if (result == null)
            {
                SlibBridge.SendEvent("Failed to consume product", ConsumeErrorCode);
            }
            else
            {
                SlibBridge.SendEvent(
                    "Failed to consume product" + result.message +
                    string.Format("Response {0}", result.response),
                    ConsumeErrorCode);                
            }
        }
    }

    private void OnProductPurchased(CEvent e)
    {
        var result = e.data as BillingResult;

        if (result != null && result.isSuccess)
        {
            // A successful purchase is consumed at once; the SKU is reported as bought only when
            // the consume event succeeds.
            AndroidInAppPurchaseManager.instance.consume(result.purchase.SKU);
        }
        else
        {
            OnError();

            if (result == null)
            {
                SlibBridge.SendEvent("Failed to purchase product", PurchaseErrorCode);
            }
            else
            {            
                SlibBridge.SendEvent(
                    "Failed to purchase product" + result.message +
                    string.Format("Response {0}", result.response),
                    PurchaseErrorCode);
            }
        }
    }

    private void OnRetriveProductsFinised(CEvent e)
    {
        var result = e.data as BillingResult;

        AndroidInAppPurchaseManager.instance.removeEventListener(
            "on_retrieve_produc_finished",
            OnRetriveProductsFinised);

        // This is the only place IsInited is set; on failure it stays false, and this class makes
        // no second attempt.
        if (result != null && result.isSuccess)
        {
            IsInited = true;
        }
        else
        {
            if (result == null)
            {
                SlibBridge.SendEvent("Failed to retrieve products", RetrieveProductsErrorCode);
            }
            else
            {           
                SlibBridge.SendEvent(
                    "Failed to retrieve products" + result.message +
                    string.Format("Response {0}", result.response),
                    RetrieveProductsErrorCode); 
            }
        }
    }
}

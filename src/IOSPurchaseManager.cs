/*
 * Connects the shared purchase flow to the iOS store plugin. The constructor copies thirteen
 * product ids from settings, by position, into the inherited fields. Init registers them, adds the
 * initialized and transaction listeners, then calls loadStore. The store_kit_initialized event
 * sets IsInited, and a completed transaction either passes its product identifier to
 * OnPurchasedProduct or calls OnError and sends purchase code 107 to SlibBridge.
 */
using System;
using UnionAssets.FLE;

public class IOSPurchaseManager : PurchaseManager
{
    private const long PurchaseErrorCode = 107;

    public IOSPurchaseManager(IOSNativeSettings settings)
    {
        // InAppProducts must hold at least 13 entries in this fixed order, indexes 0 to 12; fewer
        // makes the indexing throw.
        Coins_1 = settings.InAppProducts[0];
        Coins_2 = settings.InAppProducts[1];
        Coins_3 = settings.InAppProducts[2];
        Coins_4 = settings.InAppProducts[3];
        Coins_5 = settings.InAppProducts[4];
        Coins_6 = settings.InAppProducts[5];

        DozerCoins1 = settings.InAppProducts[6];
        DozerCoins2 = settings.InAppProducts[7];
        DozerCoins3 = settings.InAppProducts[8];
        DozerCoins4 = settings.InAppProducts[9];

        FruitTime1 = settings.InAppProducts[10];
        FruitTime2 = settings.InAppProducts[11];
        FruitTime3 = settings.InAppProducts[12];
    }
    
    public override string GetProductPriceById(string sku)
    {
        var product = IOSInAppPurchaseManager.instance.GetProductById(sku);

        return product != null ? product.localizedPrice : String.Empty;
    }

    public override void Purchase(string sku)
    {
        IOSInAppPurchaseManager.instance.buyProduct(sku);
    }

    protected override void Init()
    {
        // Every id is registered before loadStore is called.
        IOSInAppPurchaseManager.instance.addProductId(Coins_1);
        IOSInAppPurchaseManager.instance.addProductId(Coins_2);
        IOSInAppPurchaseManager.instance.addProductId(Coins_3);
        IOSInAppPurchaseManager.instance.addProductId(Coins_4);
        IOSInAppPurchaseManager.instance.addProductId(Coins_5);
        IOSInAppPurchaseManager.instance.addProductId(Coins_6);

        IOSInAppPurchaseManager.instance.addProductId(DozerCoins1);
        IOSInAppPurchaseManager.instance.addProductId(DozerCoins2);
        IOSInAppPurchaseManager.instance.addProductId(DozerCoins3);
        IOSInAppPurchaseManager.instance.addProductId(DozerCoins4);

        IOSInAppPurchaseManager.instance.addProductId(FruitTime1);
        IOSInAppPurchaseManager.instance.addProductId(FruitTime2);
        IOSInAppPurchaseManager.instance.addProductId(FruitTime3);

        IOSInAppPurchaseManager.instance.addEventListener(
            "store_kit_initialized",
            OnStoreKitInitialized);

        IOSInAppPurchaseManager.instance.addEventListener(
            "transaction_complete",
            OnProductBought);

        IOSInAppPurchaseManager.instance.loadStore();
    }

    private void OnProductBought(CEvent e)
    {
        var result = e.data as IOSStoreKitResponse;

        // A transaction counts as successful only when it has no error.
        if (result != null && result.error == null)
        {
            OnPurchasedProduct(result.productIdentifier);
        }
        else
        {
            OnError();

            if (result == null || result.error == null)
            {
                SlibBridge.SendEvent("Failed to purchase product", PurchaseErrorCode);
            }
            else
            {
                SlibBridge.SendEvent("Failed to purchase product" + result.error.description + string.Format("Error code {0}", result.error.code), PurchaseErrorCode);
            }
        }
    }

    private void OnStoreKitInitialized()
    {
        // Removed on its first call; IsInited is then set without checking any result.
        IOSInAppPurchaseManager.instance.removeEventListener(
            "store_kit_initialized",
            OnStoreKitInitialized);

        IsInited = true;
    }
}

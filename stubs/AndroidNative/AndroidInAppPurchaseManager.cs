// Stand-in for Android Native's billing (AndroidInAppPurchaseManager, Google Play in-app purchases):
// a kept script whose store answers on the next frame, as the real one answers from Java. Loading
// the store connects (a successful BillingResult on "on_billing_setup_finished"), retrieving the
// product details lists the app's products ("on_retrieve_produc_finished"), and every purchase
// comes back unpaid: a failed BillingResult on "on_product_purchased". The store holds no purchase,
// so consuming answers "on_product_consumed" with the item not owned.
using System;
using System.Collections.Generic;
using UnionAssets.FLE;
using UnityEngine;

public class AndroidInAppPurchaseManager : EventDispatcher
{
    private const int ResponseOk = 0;
    private const int ResponseUserCanceled = 1;
    private const int ResponseItemNotOwned = 8;

    /// <summary>The app's products as the store lists them: SKU and price.</summary>
    private static readonly string[,] Catalogue =
    {
        { "coins_1", "$1.99" }, { "coins_2", "$4.99" }, { "coins_3", "$19.99" },
        { "coins_4", "$39.99" }, { "coins_5", "$49.99" }, { "coins_6", "$99.99" },
        { "dozer_coins_1", "$0.99" }, { "dozer_coins_2", "$1.99" }, { "dozer_coins_3", "$2.99" },
        { "dozer_coins_4", "$4.99" },
        { "fruit_time_1", "$1.99" }, { "fruit_time_2", "$2.99" }, { "fruit_time_3", "$5.99" }
    };

    private static AndroidInAppPurchaseManager manager;

    private readonly List<Action> answers = new List<Action>();
    private readonly AndroidInventory storeInventory = new AndroidInventory();

    public static AndroidInAppPurchaseManager instance
    {
        get
        {
            if (manager == null)
            {
                GameObject go = new GameObject("AndroidInAppPurchaseManager");
                DontDestroyOnLoad(go);
                manager = go.AddComponent<AndroidInAppPurchaseManager>();
            }
            return manager;
        }
    }

    public AndroidInventory inventory
    {
        get { return storeInventory; }
    }

    public void loadStore()
    {
        Answer(() => OnBillingSetupFinished(new BillingResult(ResponseOk, "Setup successful.")));
    }

    public void retrieveProducDetails()
    {
        Answer(() => OnProductsRetrieved(new BillingResult(ResponseOk, "Inventory refresh done.")));
    }

    public void purchase(string sku)
    {
        Answer(() => OnPurchaseFinished(new BillingResult(ResponseUserCanceled, "The purchase of " + sku + " was not paid.")));
    }

    public void consume(string sku)
    {
        Answer(() => OnConsumeFinished(new BillingResult(ResponseItemNotOwned, "Item " + sku + " is not owned.")));
    }

    private void Answer(Action answer)
    {
        answers.Add(answer);
    }

    private void Update()
    {
        Action[] due = answers.ToArray();
        answers.Clear();
        foreach (Action answer in due)
            answer();
    }

    private void OnBillingSetupFinished(BillingResult result)
    {
        dispatch("on_billing_setup_finished", result);
    }

    private void OnProductsRetrieved(BillingResult result)
    {
        if (result.isSuccess)
            for (int i = 0; i < Catalogue.GetLength(0); i++)
                storeInventory.AddProduct(new GoogleProductTemplate(Catalogue[i, 0], Catalogue[i, 1]));
        dispatch("on_retrieve_produc_finished", result);
    }

    private void OnPurchaseFinished(BillingResult result)
    {
        dispatch("on_product_purchased", result);
    }

    private void OnConsumeFinished(BillingResult result)
    {
        dispatch("on_product_consumed", result);
    }
}

/// <summary>The store's answer: its response code (0 is success), message and the purchase concerned.</summary>
public class BillingResult
{
    public BillingResult(int response, string message)
    {
        this.response = response;
        this.message = message;
    }

    public int response { get; private set; }

    public string message { get; private set; }

    public GooglePurchaseTemplate purchase { get; private set; }

    public bool isSuccess
    {
        get { return response == 0; }
    }
}

/// <summary>The products the store listed.</summary>
public class AndroidInventory
{
    private readonly Dictionary<string, GoogleProductTemplate> products = new Dictionary<string, GoogleProductTemplate>();

    /// <summary>The listed product of that SKU, or null.</summary>
    public GoogleProductTemplate GetProductDetails(string sku)
    {
        GoogleProductTemplate product;
        return products.TryGetValue(sku, out product) ? product : null;
    }

    internal void AddProduct(GoogleProductTemplate product)
    {
        products[product.SKU] = product;
    }
}

public class GoogleProductTemplate
{
    internal GoogleProductTemplate(string sku, string price)
    {
        SKU = sku;
        this.price = price;
    }

    internal string SKU { get; private set; }

    public string price { get; private set; }
}

public class GooglePurchaseTemplate
{
    public string SKU { get; private set; }
}

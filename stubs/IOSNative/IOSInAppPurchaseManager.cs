// Stand-in for iOS Native's in-app purchases (IOSInAppPurchaseManager, the App Store's StoreKit): a
// kept script whose store answers on the next frame. Loading the store lists the product ids the
// app added (the stand-in knows no App Store prices, so their price is empty) and raises
// "store_kit_initialized"; every purchase comes back unpaid: "transaction_complete" with an
// IOSStoreKitResponse holding an error.
using System;
using System.Collections.Generic;
using UnionAssets.FLE;
using UnityEngine;

public class IOSInAppPurchaseManager : EventDispatcher
{
    private const int PaymentCancelled = 2;

    private static IOSInAppPurchaseManager manager;

    private readonly List<Action> answers = new List<Action>();
    private readonly List<string> productIds = new List<string>();
    private readonly Dictionary<string, IOSProductTemplate> products = new Dictionary<string, IOSProductTemplate>();

    public static IOSInAppPurchaseManager instance
    {
        get
        {
            if (manager == null)
            {
                GameObject go = new GameObject("IOSInAppPurchaseManager");
                DontDestroyOnLoad(go);
                manager = go.AddComponent<IOSInAppPurchaseManager>();
            }
            return manager;
        }
    }

    public void addProductId(string productId)
    {
        if (!productIds.Contains(productId))
            productIds.Add(productId);
    }

    /// <summary>The listed product of that id, or null before the store has loaded.</summary>
    public IOSProductTemplate GetProductById(string productId)
    {
        IOSProductTemplate product;
        return products.TryGetValue(productId, out product) ? product : null;
    }

    public void loadStore()
    {
        answers.Add(OnStoreKitInitialized);
    }

    public void buyProduct(string productId)
    {
        IOSStoreKitError error = new IOSStoreKitError(PaymentCancelled, "The purchase of " + productId + " was not paid.");
        answers.Add(() => OnTransactionComplete(new IOSStoreKitResponse(productId, error)));
    }

    private void Update()
    {
        Action[] due = answers.ToArray();
        answers.Clear();
        foreach (Action answer in due)
            answer();
    }

    private void OnStoreKitInitialized()
    {
        foreach (string productId in productIds)
            products[productId] = new IOSProductTemplate(string.Empty);
        dispatch("store_kit_initialized", null);
    }

    private void OnTransactionComplete(IOSStoreKitResponse response)
    {
        dispatch("transaction_complete", response);
    }
}

public class IOSProductTemplate
{
    internal IOSProductTemplate(string localizedPrice)
    {
        this.localizedPrice = localizedPrice;
    }

    public string localizedPrice { get; private set; }
}

/// <summary>A transaction's outcome: the product, and the error when it was not bought.</summary>
public class IOSStoreKitResponse
{
    public IOSStoreKitResponse(string productIdentifier, IOSStoreKitError error)
    {
        this.productIdentifier = productIdentifier;
        this.error = error;
    }

    public string productIdentifier { get; private set; }

    public IOSStoreKitError error { get; private set; }
}

public class IOSStoreKitError
{
    public IOSStoreKitError(int code, string description)
    {
        this.code = code;
        this.description = description;
    }

    public int code { get; private set; }

    public string description { get; private set; }
}

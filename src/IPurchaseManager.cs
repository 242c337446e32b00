/*
 * Store contract in which Start and IsInited cover setup. The product id properties supply the sku
 * strings passed to GetProductPriceById and Purchase. Purchase returns nothing, so results come
 * back only through PurchasedProduct or Error.
 */
using System;
using UnityEngine;

public interface IPurchaseManager 
{
    event EventHandler<PurchasedProductEventArgs> PurchasedProduct;
    event EventHandler Error;

    string Coins_1 { get; }
    string Coins_2 { get; }
    string Coins_3 { get; }
    string Coins_4 { get; }
    string Coins_5 { get; }
    string Coins_6 { get; }

    string DozerCoins1 { get; }
    string DozerCoins2 { get; }
    string DozerCoins3 { get; }
    string DozerCoins4 { get; }

    string FruitTime1 { get; }
    string FruitTime2 { get; }
    string FruitTime3 { get; }
    
    bool IsInited { get; }

    void Start();

    string GetProductPriceById(string sku);
    void Purchase(string sku);
}

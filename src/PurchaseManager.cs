/*
 * Base class for store-specific purchase managers. The constructor sets default product ids and
 * marks the manager initialized when running in the editor. Start calls the subclass Init, and
 * subclasses report results through OnPurchasedProduct and OnError, which raise the
 * PurchasedProduct and Error events.
 */
using System;
using UnityEngine;

public abstract class PurchaseManager : IPurchaseManager
{
	public event EventHandler<PurchasedProductEventArgs> PurchasedProduct;
	public event EventHandler Error;

	public string Coins_1 { get; protected set; }

	public string Coins_2 { get; protected set; }

	public string Coins_3 { get; protected set; }

	public string Coins_4 { get; protected set; }

	public string Coins_5 { get; protected set; }

	public string Coins_6 { get; protected set; }

	public string DozerCoins1 { get; protected set; }

	public string DozerCoins2 { get; protected set; }

	public string DozerCoins3 { get; protected set; }

	public string DozerCoins4 { get; protected set; }

	public string FruitTime1 { get; protected set; }

	public string FruitTime2 { get; protected set; }

	public string FruitTime3 { get; protected set; }

	public bool IsInited { get; protected set; }

	protected PurchaseManager()
	{
		if (Application.isEditor)
		{
			this.IsInited = true;
		}

		this.Coins_1 = "coins_1";
		this.Coins_2 = "coins_2";
		this.Coins_3 = "coins_3";
		this.Coins_4 = "coins_4";
		this.Coins_5 = "coins_5";
		this.Coins_6 = "coins_6";

		this.DozerCoins1 = "dozer_coins_1";
		this.DozerCoins2 = "dozer_coins_2";
		this.DozerCoins3 = "dozer_coins_3";
		this.DozerCoins4 = "dozer_coins_4";

		this.FruitTime1 = "fruit_time_1";
		this.FruitTime2 = "fruit_time_2";
		this.FruitTime3 = "fruit_time_3";
	}

	public virtual void Start()
	{
		// An exception from Init is caught here and reported through SlibBridge.SendEvent with
		// NO_PAYMENTS_USER. Outside the editor IsInited stays false unless Init had set it before
		// throwing.
		try
		{
			this.Init();
		}
		catch
		{
			SlibBridge.SendEvent("Error during payment manager initialization", (long)SlibActions.NO_PAYMENTS_USER);
		}
	}

	public abstract string GetProductPriceById(string sku);

	public abstract void Purchase(string sku);

	protected abstract void Init();

	protected void OnError()
	{
		// Copying the delegate to a local first means a handler removed between the null check and
		// the call cannot cause a NullReferenceException.
		EventHandler handler = this.Error;
		if (handler != null)
		{
			handler(this, EventArgs.Empty);
		}
	}

	protected void OnPurchasedProduct(string id)
	{
		EventHandler<PurchasedProductEventArgs> handler = this.PurchasedProduct;
		if (handler != null)
		{
			handler(this, new PurchasedProductEventArgs(id));
		}
	}
}

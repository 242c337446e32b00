/*
 * Fronts the platform store for coin and minigame purchases. Start creates an
 * AndroidPurchaseManager, subscribes to its purchase and error events, and builds a fixed USD
 * price table keyed by its product ids. Purchase records the purchase source and forwards the SKU.
 * On success the handler bumps a persisted purchase counter, sends an event through
 * SlibBridge.SendAfEvent built from source, day, count and SKU, and credits the amount from
 * GetCoinsBySKU. ApplicationManager.Instance.QuitOnPause is cleared while a purchase is pending
 * and set back to true on success or error.
 */
using System;
using System.Collections.Generic;


public class PaymentManager : BaseGenericSingleton<PaymentManager>
{
	public event Action<int> MinigamePurchaseSucceeded;

	private IPurchaseManager nativePurchaseManager;

	public string Coins_1
	{
		get
		{
			return nativePurchaseManager.Coins_1;
		}
	}

	public string Coins_2
	{
		get
		{
			return nativePurchaseManager.Coins_2;
		}
	}

	public string Coins_3
	{
		get
		{
			return nativePurchaseManager.Coins_3;
		}
	}

	public string Coins_4
	{
		get
		{
			return nativePurchaseManager.Coins_4;
		}
	}

	public string Coins_5
	{
		get
		{
			return nativePurchaseManager.Coins_5;
		}
	}

	public string Coins_6
	{
		get
		{
			return nativePurchaseManager.Coins_6;
		}
	}

	public string DozerCoins1
	{
		get
		{
			return nativePurchaseManager.DozerCoins1;
		}
	}

	public string DozerCoins2
	{
		get
		{
			return nativePurchaseManager.DozerCoins2;
		}
	}

	public string DozerCoins3
	{
		get
		{
			return nativePurchaseManager.DozerCoins3;
		}
	}

	public string DozerCoins4
	{
		get
		{
			return nativePurchaseManager.DozerCoins4;
		}
	}

	public string FruitTime1
	{
		get
		{
			return nativePurchaseManager.FruitTime1;
		}
	}

	public string FruitTime2
	{
		get
		{
			return nativePurchaseManager.FruitTime2;
		}
	}

	public string FruitTime3
	{
		get
		{
			return nativePurchaseManager.FruitTime3;
		}
	}

	public bool IsInited
	{
		get
		{
			return nativePurchaseManager.IsInited;
		}
	}

	private int purchaseCount;

	/// <summary>
	/// The setter writes every change to PersistenceManager under "PurchaseCount" but does not call
	/// Save.
	/// </summary>
	public int PurchaseCount
	{
		get
		{
			return this.purchaseCount;
		}

		private set
		{
			this.purchaseCount = value;
			PersistenceManager.SetInt("PurchaseCount", this.purchaseCount);
		}
	}

	public PurchaseSource LastPurchaseSource { get; private set; }

	/// <summary>
	/// Start must run before any other member is used. Every product-id property and the price
	/// table dereference nativePurchaseManager, and InitializePrices needs those ids to build its
	/// keys.
	/// </summary>
	public void Start()
	{
		this.nativePurchaseManager = new AndroidPurchaseManager();

		this.nativePurchaseManager.Start();
		this.nativePurchaseManager.PurchasedProduct += this.NativePurchaseManagerOnPurchasedProduct;
		this.nativePurchaseManager.Error += this.NativePurchaseManager_Error;

		this.InitializePrices();

		this.PurchaseCount = PersistenceManager.GetInt("PurchaseCount", 0);
	}

	private void NativePurchaseManager_Error(object sender, EventArgs e)
	{
		ApplicationManager.Instance.QuitOnPause = true;
	}

	public string GetProductPriceById(string sku)
	{
		return this.nativePurchaseManager.GetProductPriceById(sku);
	}

	public string GetProductPriceById_USD(string sku)
	{
		if (this.prices.ContainsKey(sku))
		{
			return this.prices[sku];
		}

		return "Unknown product";
	}

	public void Purchase(string sku, PurchaseSource source)
	{
		this.LastPurchaseSource = source;
		this.nativePurchaseManager.Purchase(sku);
		// Cleared after the request is sent; both NativePurchaseManagerOnPurchasedProduct and
		// NativePurchaseManager_Error set it back to true.
		ApplicationManager.Instance.QuitOnPause = false;
	}

	private void NativePurchaseManagerOnPurchasedProduct(object sender, PurchasedProductEventArgs purchasedProductEventArgs)
	{
		ApplicationManager.Instance.QuitOnPause = true;

		// The count is incremented before the event is sent, so the third purchase is reported
		// with count 3.
		this.PurchaseCount++;

		string sku = purchasedProductEventArgs.ProductId;

		this.SendBuyCoinsAfEvent(this.PurchaseCount, this.LastPurchaseSource, sku);

		int coins = this.GetCoinsBySKU(sku);
		// When BuyCoinsController.Instance exists it receives every amount, minigame SKUs
		// included. Only without it are minigame SKUs routed to MinigamePurchaseSucceeded and the
		// rest added to GameLogic.Coins. Example: the DozerCoins2 SKU with no controller raises
		// the event with 75.
		if (BuyCoinsController.Instance != null)
		{
			BuyCoinsController.Instance.AddPurchasedCoins(coins);
		}
		else
		{
			if (this.IsMinigamePurchase(sku))
			{
				this.OnMinigamePurchaseSucceeded(coins);
			}
			else
			{
				GameContext.GameLogic.Coins.Add(coins);
			}
		}
	}

	protected void OnMinigamePurchaseSucceeded(int coins)
	{
		Action<int> handler = this.MinigamePurchaseSucceeded;
		if (handler != null)
		{
			handler(coins);
		}
	}

	private string GetBuyCoinsEventText(
		int purchaseCount, PurchaseSource lastPurchaseSource, string sku)
	{
		int day = GameContext.GameLogic.Day;

		// Example: SlotPurchase on day 4 with count 2 and SKU coins_3 gives
		// buy_coins_slot_purchase_day_4_count_2_coins_3. A source not listed here throws
		// ArgumentOutOfRangeException.
		switch (lastPurchaseSource)
		{
			case PurchaseSource.Unknown:
				return string.Format("buy_coins_late_cofirmation_purchase_day_{0}_count_{1}_{2}",
					day, purchaseCount, sku);

			case PurchaseSource.NoCoinsSplash:
				return string.Format("buy_coins_no_coins_splash_purchase_day_{0}_count_{1}_{2}",
					day,
					purchaseCount, sku);

			case PurchaseSource.SlotPurchase:
				return string.Format("buy_coins_slot_purchase_day_{0}_count_{1}_{2}",
					day,
					purchaseCount, sku);

			case PurchaseSource.LobbyPurchase:
				return string.Format("buy_coins_lobby_purchase_day_{0}_count_{1}_{2}",
					day,
					purchaseCount, sku);

			case PurchaseSource.Dozer:
				return string.Format("buy_dozer_coins_purchase_day_{0}_count_{1}_{2}",
					day,
					purchaseCount, sku);

			case PurchaseSource.Fruit:
				return string.Format("buy_fruit_time_purchase_day_{0}_count_{1}_{2}",
					day,
					purchaseCount, sku);

			default:
				throw new ArgumentOutOfRangeException();
		}
	}

	/// <summary>
	/// SKUs are matched by string equality against the ids the native manager reports. An
	/// unrecognized SKU yields 0, and that 0 is still passed on to be credited.
	/// </summary>
	private int GetCoinsBySKU(string sku)
	{
		if (sku == Coins_1) return 3450;
		if (sku == Coins_2) return 25000;
		if (sku == Coins_3) return 104000;
		if (sku == Coins_4) return 374000;
		if (sku == Coins_5) return 720000;
		if (sku == Coins_6) return 2000000;

		if (sku == DozerCoins1) return 25;
		if (sku == DozerCoins2) return 75;
		if (sku == DozerCoins3) return 175;
		if (sku == DozerCoins4) return 400;

		if (sku == FruitTime1) return 1;
		if (sku == FruitTime2) return 2;
		if (sku == FruitTime3) return 3;

		return 0;
	}

	#region price calculation

	/// <summary>
	/// These are fixed USD strings sent with purchase events, separate from the store price
	/// returned by GetProductPriceById. The keys come from the native manager's ids, so two equal
	/// ids would overwrite each other's entry.
	/// </summary>
	private void InitializePrices()
	{
		prices = new Dictionary<string, string>();
		
		prices[Coins_1] = "1.99";
		prices[Coins_2] = "4.99";
		prices[Coins_3] = "19.99";
		prices[Coins_4] = "39.99";
		prices[Coins_5] = "49.99";
		prices[Coins_6] = "99.99";
		
		prices[DozerCoins1] = "0.99";
		prices[DozerCoins2] = "1.99";
		prices[DozerCoins3] = "2.99";
		prices[DozerCoins4] = "4.99";

		prices[FruitTime1] = "1.99";
		prices[FruitTime2] = "2.99";
		prices[FruitTime3] = "5.99";
	}

	private bool IsMinigamePurchase(string sku)
	{
		if (sku == DozerCoins1) return true;
		if (sku == DozerCoins2) return true;
		if (sku == DozerCoins3) return true;
		if (sku == DozerCoins4) return true;

		if (sku == FruitTime1) return true;
		if (sku == FruitTime2) return true;
		if (sku == FruitTime3) return true;

		return false;
	}

	private void SendBuyCoinsAfEvent(int purchaseCount, PurchaseSource lastPurchaseSource, string sku)
	{
		string eventName =
			this.GetBuyCoinsEventText(purchaseCount, lastPurchaseSource, sku);

		string priceUsd = this.GetProductPriceById_USD(sku);

		SlibBridge.SendAfEvent(eventName, priceUsd);
	}

	private Dictionary<string, string> prices;    

	#endregion
}

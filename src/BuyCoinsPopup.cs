/*
 * Binds each buy button to its index among PaymentManager's six coin product ids. Show remembers
 * the purchase source, opens the popup and fills the price labels by the same index, and a buy
 * purchases that product with the source and then hides.
 */
using UnityEngine;

/// <summary>
/// The coins shop: the coin packs PaymentManager sells, each with its price and a button that buys
/// it, and the invite of friends for coins.
/// </summary>
public class BuyCoinsPopup : AnimatedPopup
{
    [SerializeField]
    protected UIButton[] buyButtons;
    [SerializeField]
    protected UILabel[] priceLabels;
    [SerializeField]
    protected UIButton inviteButton;

    private PurchaseSource source;

    protected override void Start()
    {
        base.Start();

        for (int i = 0; i < buyButtons.Length; i++)
        {
            // Copying i gives each lambda its own index; a for loop's variable is shared, so
            // capturing i would hand every button the loop's final value.
            int product = i;
            EventDelegate.Set(buyButtons[i].onClick, () => Buy(product));
        }
        EventDelegate.Set(inviteButton.onClick, () => OutOfCoinsPopup.Invite(this, Location.buy_coins));
    }

    public void Show(PurchaseSource purchaseSource)
    {
        source = purchaseSource;
        Show();

        PaymentManager paymentManager = BaseGenericSingleton<PaymentManager>.Instance;
        string[] products = GetProducts(paymentManager);
        // Labels match products by index, so the second label shows Coins_2's price; this holds
        // only while priceLabels has at most six entries.
        for (int i = 0; i < priceLabels.Length; i++)
        {
            priceLabels[i].text = paymentManager.GetProductPriceById(products[i]);
        }
    }

    private void Buy(int product)
    {
        PaymentManager paymentManager = BaseGenericSingleton<PaymentManager>.Instance;
        paymentManager.Purchase(GetProducts(paymentManager)[product], source);
        Hide();
    }

    private static string[] GetProducts(PaymentManager paymentManager)
    {
        return new[]
        {
            paymentManager.Coins_1,
            paymentManager.Coins_2,
            paymentManager.Coins_3,
            paymentManager.Coins_4,
            paymentManager.Coins_5,
            paymentManager.Coins_6
        };
    }
}

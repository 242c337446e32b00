/*
 * Popup that offers three paid time extensions. Start wires the buttons and subscribes to purchase
 * success, and Show refreshes the price labels. A successful purchase with index 1 to 3 picks a
 * duration and multiplier pair from Preferences. AddTime stores that pair, hides the popup, sets
 * the Timer and broadcasts GAME_CONTINUE. Closing hides the popup first. When Facebook is
 * supported, it then starts an invite whose positive prize is added as time at the current
 * multiplier; otherwise, or when the prize is not positive, the win popup is shown.
 */
using UnityEngine;

public class BuyMoreTime : AnimatedPopup
{
    #region Variables

    /// <summary>
    /// Shown when closing without Facebook support or when an invite gives no prize.
    /// </summary>
    public FruitNinja.YouWinSplash winPopup;
    [SerializeField]
    protected UIButton buyTimeButton1; // 2 x
    [SerializeField]
    protected UIButton buyTimeButton2; // 3 x
    [SerializeField]
    protected UIButton buyTimeButton3; // 4 x

    [SerializeField]
    protected UILabel priceLabel1;
    [SerializeField]
    protected UILabel priceLabel2;
    [SerializeField]
    protected UILabel priceLabel3;

    private const int SECONDS_IN_ONE_MINUTE = 60;

    private PaymentManager paymentManager;
    private Preferences preferences;

    #endregion

    #region Properties

    #endregion

    #region Methods

    #region Serivice methods

    #endregion

    #region CRUD Methods

    protected void OnDestroy()
    {
        if (paymentManager != null)
        {
            paymentManager.MinigamePurchaseSucceeded -= PaymentManager_MinigamePurchaseSucceeded;
        }
		// Removing a handler that was never added does nothing, so this is fine even if no invite
		// ran.
		BaseGenericSingleton<FacebookManager>.Instance.RequestFinished -= Facebook_RequestFinished;
    }

    #endregion

    #region Behaviour Methods

    protected override void Start()
    {
        AddButtonsEvents();

        preferences = Singleton<Preferences>.Instance;

        paymentManager = BaseGenericSingleton<PaymentManager>.Instance;
        if (paymentManager != null)
        {
            paymentManager.MinigamePurchaseSucceeded += PaymentManager_MinigamePurchaseSucceeded;
        }
    }

    public override void Show()
    {
        base.Show();

        InitializePriceLabels();
    }

    #endregion

    #region Callbacks

	/// <summary>
	/// Unsubscribes first, so one invite result is handled only once. A prize of 0 or less ends in
	/// the win popup.
	/// </summary>
	private void Facebook_RequestFinished(long prize)
	{
		BaseGenericSingleton<FacebookManager>.Instance.RequestFinished -= Facebook_RequestFinished;

		if (prize > 0)
		{
			AddTime(prize, preferences.Multiplier);
		}
		else
		{
			winPopup.Show();
		}
	}

	/// <summary>
	/// Runs after the hide animation ends. It unsubscribes itself so a later Hide does not start
	/// another invite.
	/// </summary>
	private void Hided_Close()
	{
		Hided -= Hided_Close;

		var fb = BaseGenericSingleton<FacebookManager>.Instance;

		if (fb.supportFacebook)
		{
			fb.RequestFinished += Facebook_RequestFinished;
			fb.Invite(180L, 60L, Location.ninja, "FREE SECONDS");
		}
		else
		{
			winPopup.Show();
		}
	}

    /// <summary>
    /// Product index 1 gives DurationGameX2 and MultiplierX2 (60 s and 10 with the defaults), 2
    /// gives X3 and 3 gives X4. Any other index is ignored.
    /// </summary>
    private void PaymentManager_MinigamePurchaseSucceeded(int productIndex) {
        switch (productIndex) {
            case 1:
                AddTime(preferences.DurationGameX2, preferences.MultiplierX2);
                return;
            case 2:
                AddTime(preferences.DurationGameX3, preferences.MultiplierX3);
                return;
            case 3:
                AddTime(preferences.DurationGameX4, preferences.MultiplierX4);
                return;
        }
    }

    private void AddButtonsEvents()
    {
        EventDelegate.Set(buyTimeButton1.onClick, BuyButton1);
        EventDelegate.Set(buyTimeButton2.onClick, BuyButton2);
        EventDelegate.Set(buyTimeButton3.onClick, BuyButton3);
        EventDelegate.Set(closeButton.onClick, OnClick_Close);
    }

	/// <summary>
	/// Preferences is written before Timer.Duration is set, so the timer takes the new value. For
	/// example, index 3 sets 120 s, which the timer shows as 2:00, with multiplier 30.
	/// </summary>
	private void AddTime(float time, int multiplier)
	{
		preferences.DurationGame = time;
		preferences.Multiplier = multiplier;

		Hide();

		Singleton<Timer>.Instance.Duration = preferences.DurationGame;

		Messenger.Broadcast(Events.GAME_CONTINUE);

		AudioManager.PlaySound(ConstCoinPusher.SOUND_PURCHASED);
	}

    private void BuyButton1()
    {
        BaseGenericSingleton<PaymentManager>.Instance.Purchase(BaseGenericSingleton<PaymentManager>.Instance.FruitTime1,
                                                               PurchaseSource.Fruit);
    }

    private void BuyButton2()
    {
        BaseGenericSingleton<PaymentManager>.Instance.Purchase(BaseGenericSingleton<PaymentManager>.Instance.FruitTime2,
                                                               PurchaseSource.Fruit);
    }

    private void BuyButton3()
    {
        BaseGenericSingleton<PaymentManager>.Instance.Purchase(BaseGenericSingleton<PaymentManager>.Instance.FruitTime3,
                                                               PurchaseSource.Fruit);
    }

    /// <summary>
    /// The labels keep their previous text when there is no payment manager or it is not
    /// initialized yet.
    /// </summary>
    private void InitializePriceLabels()
    {
        if (paymentManager != null)
        {
            if (paymentManager.IsInited)
            {
                priceLabel1.text = paymentManager.GetProductPriceById(paymentManager.FruitTime1);
                priceLabel2.text = paymentManager.GetProductPriceById(paymentManager.FruitTime2);
                priceLabel3.text = paymentManager.GetProductPriceById(paymentManager.FruitTime3);
            }
        }
    }

	private void OnClick_Close()
	{
        AudioManager.PlaySound(ConstCoinPusher.SOUND_CLICK_BUTTON);

        // The handler is attached before Hide, so it runs when this hide finishes.
        Hided += Hided_Close;
		Hide();
	}

    #endregion

    #endregion
}

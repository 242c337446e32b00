/*
 * Offers four coin packs for purchase when the player runs low, and falls back to a Facebook
 * invite or the game-over popup. Awake closes the popup through the cancel path if the payment
 * manager exists but is not initialized. Start subscribes to purchase success, wires the buttons
 * and fills the price labels. A successful purchase, or an invite with a positive prize, adds
 * coins and broadcasts game continue. Cancelling without Facebook support, or an invite with no
 * prize, shows the score popup instead.
 */
using UnityEngine;

public class MoreCoinsPopup : MonoBehaviour
{
    
    // where show the popup if the fb account has no score
    public PopupWithButton PopupWindow;

    // button coins
    [SerializeField] protected UIButton buttonCoins1;
    [SerializeField] protected UIButton buttonCoins2;
    [SerializeField] protected UIButton buttonCoins3;
    [SerializeField] protected UIButton buttonCoins4;
    
    // coin count
    [SerializeField] protected UILabel labelCoins1;
    [SerializeField] protected UILabel labelCoins2;
    [SerializeField] protected UILabel labelCoins3;
    [SerializeField] protected UILabel labelCoins4;

    private PaymentManager paymentManager;

    protected void Awake()
    {
        // The manager can be null. Start and OnDestroy both check for it, and a null manager
        // leaves the buttons unwired.
        paymentManager = PaymentManager.Instance;
        if (paymentManager != null && !paymentManager.IsInited) {
            OnClickCancel();
        }
    }

    protected void OnDestroy()
    {
        if (paymentManager != null) {
            // Unsubscribing a handler that was never added leaves the event unchanged.
            paymentManager.MinigamePurchaseSucceeded -= this.PaymentManager_MinigamePurchaseSucceeded;
        }

        FacebookManager.Instance.RequestFinished -= Facebook_RequestFinished;
    }

    protected void Start()
    {
        if (paymentManager != null) {
            paymentManager.MinigamePurchaseSucceeded += this.PaymentManager_MinigamePurchaseSucceeded;
            this.SetButtonsEventDelegates();
            this.InitializePrizeLabels();
        }
    }

    /// <summary>
    /// Handles actions on canceling.
    /// </summary>
    public void OnClickCancel()
    {
        FacebookManager facebookManager = FacebookManager.Instance;
        if (facebookManager.supportFacebook)
        {
            // The handler is subscribed before Invite and removes itself when it runs. The popup
            // is hidden right after either branch, so the invite result arrives while the popup is
            // inactive.
            facebookManager.RequestFinished += Facebook_RequestFinished;
            facebookManager.Invite(20, 5, Location.dozer, "DOZER COINS");
        }
        else
        {
            GameOver();
        }
        gameObject.SetActive(false);
    }

    void Facebook_RequestFinished (long prize)
    {
        // Unsubscribes first so that each invite result is handled once. A prize above zero is
        // cast to int and added to the coins; zero or less ends the game.
        FacebookManager.Instance.RequestFinished -= Facebook_RequestFinished;
        if (prize > 0)
        {
            Singleton<CoinManager>.Instance.Increase((int)prize);
            ContinueGame();
        }
        else
        {
            GameOver();
        }
    }

    void PaymentManager_MinigamePurchaseSucceeded (int coins)
    {
        // Adds the bought coins, shows the purchase confirmation and resumes play.
        Singleton<CoinManager>.Instance.Increase(coins);

        PopupsManager.Instance.purchaseConfirmationPopup.Show(coins, null);
        ContinueGame();
    }

    /// <summary>
    /// Continue play after buy coins.
    /// </summary>
    void ContinueGame()
    {
        gameObject.SetActive(false);
        Messenger.Broadcast(EventsCoinPusher.GAME_CONTINUE);
        AudioManager.PlaySound(ConstCoinPusher.SOUND_PURCHASED);
    }

    /// <summary>
    /// Show game over popup.
    /// </summary>
    void GameOver()
    {
        // Shows the final score and stops all music playlists.
        PopupWindow.Show(Singleton<ScoreCounter>.Instance.Score);
        AudioManager.PlaySound(ConstCoinPusher.SOUND_SCORE);
        AudioManager.Instance.StopAllPlaylist();
    }

    private void InitializePrizeLabel(UILabel label, string sku)
    {
        // The labels show the store price of each product id, not the number of coins in the pack.
        label.text = paymentManager.GetProductPriceById(sku);
    }

    /// <summary>
    /// Initialize labels with coin prizes.
    /// </summary>
    private void InitializePrizeLabels()
    {
        this.InitializePrizeLabel(this.labelCoins1, PaymentManager.Instance.DozerCoins1);
        this.InitializePrizeLabel(this.labelCoins2, PaymentManager.Instance.DozerCoins2);
        this.InitializePrizeLabel(this.labelCoins3, PaymentManager.Instance.DozerCoins3);
        this.InitializePrizeLabel(this.labelCoins4, PaymentManager.Instance.DozerCoins4);
    }
    
    #region Button Event Handlers
    void OnClick1()
    {
        this.paymentManager.Purchase(PaymentManager.Instance.DozerCoins1, PurchaseSource.Dozer);
    }

    void OnClick2()
    {
        this.paymentManager.Purchase(PaymentManager.Instance.DozerCoins2, PurchaseSource.Dozer);
    }

    void OnClick3()
    {
        this.paymentManager.Purchase(PaymentManager.Instance.DozerCoins3, PurchaseSource.Dozer);
    }

    void OnClick4()
    {
        this.paymentManager.Purchase(PaymentManager.Instance.DozerCoins4, PurchaseSource.Dozer);
    }
    #endregion

    /// <summary>
    /// Sets event handler's delegates to corresponding button's action.
    /// </summary>
    private void SetButtonsEventDelegates()
    {
        // EventDelegate.Set replaces any handlers already on the button.
        EventDelegate.Set(buttonCoins1.onClick, new EventDelegate.Callback(this.OnClick1));
        EventDelegate.Set(buttonCoins2.onClick, new EventDelegate.Callback(this.OnClick2));
        EventDelegate.Set(buttonCoins3.onClick, new EventDelegate.Callback(this.OnClick3));
        EventDelegate.Set(buttonCoins4.onClick, new EventDelegate.Callback(this.OnClick4));
    }
}

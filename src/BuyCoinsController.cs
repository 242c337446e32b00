/*
 * Runs the coin-buying flow and the low-balance hint on the coins panel. Start subscribes to
 * popups from PopupsManager and, through a coroutine that waits for GameContext.GameLogic, to spin
 * and minigame events; OnDestroy removes each of those subscriptions. Depending on the
 * ApplicationManager mode, a buy request either opens the store popup (prch mode, once
 * PaymentManager is inited) or grants coins and shows a full-screen ad. A persisted flag picks
 * which out-of-coins popup variant appears, and after each spin the button animates while coins
 * are below three maximum bets.
 */
using System.Collections;
using UnityEngine;

public class BuyCoinsController : MonoBehaviour
{
    [SerializeField] protected Animation animationComponent;

    [SerializeField] protected UIButton buyCoinsButton;

    [SerializeField] protected CoinsController coinsController;

    private bool animated;
    private BuyCoinsPopupFirstTime buyCoinsPopupFirstTime;
    private bool buyCoinsPopupWasShown;
    private GameLogicWrapper gameLogic;
    private OutOfCoinsPopup outOfCoinsPopup;
    private OutOfCoinsPopup outOfCoinsPopupFirstTime;
    private PurchaseConfirmationPopup purchaseConfirmationPopup;

    /// <summary>
    /// Setting true also writes the flag to PersistenceManager and saves at once, so the first-time
    /// path survives restarts; setting false only changes memory.
    /// </summary>
    private bool BuyCoinsPopupWasShown
    {
        get { return buyCoinsPopupWasShown; }
        set
        {
            buyCoinsPopupWasShown = value;
            if (value)
            {
                PersistenceManager.SetInt("BuyCoinsPopupWasShown", 1);
                PersistenceManager.Save();
            }
        }
    }

    /// <summary>
    /// Set in Start and cleared in OnDestroy only if it still points at this instance, so
    /// destroying an older instance does not clear a newer one.
    /// </summary>
    public static BuyCoinsController Instance { get; private set; }

    protected void OnDestroy()
    {
        if (outOfCoinsPopup != null)
            outOfCoinsPopup.BuyCoinsButtonClick -= OutOfCoinsPopup_BuyCoinsButtonClick;
        if (outOfCoinsPopupFirstTime != null)
            outOfCoinsPopupFirstTime.BuyCoinsButtonClick -= OutOfCoinsPopup_BuyCoinsButtonClick;
        if (buyCoinsPopupFirstTime != null)
            buyCoinsPopupFirstTime.BuyCoinsButtonClick -= BuyCoinsPopupFirstTime_BuyCoinsButtonClick;

        if (gameLogic != null)
        {
            gameLogic.SpinFinished -= GameLogic_SpinFinished;
            gameLogic.MinigamesModeChanged -= GameLogic_MinigamesModeChanged;
        }

        if (Instance == this)
            Instance = null;
    }

    protected void Start()
    {
        buyCoinsButton.SetEventDelegate(BuyCoinsButtonClick);
        Instance = this;
        var popupsManager = BaseGenericSingleton<PopupsManager>.Instance;
        buyCoinsPopupFirstTime = popupsManager.buyCoinsPopupFirstTime;
        purchaseConfirmationPopup = popupsManager.purchaseConfirmationPopup;
        outOfCoinsPopup = popupsManager.outOfCoinsPopup;
        outOfCoinsPopupFirstTime = popupsManager.outOfCoinsPopupFirstTime;

        outOfCoinsPopup.BuyCoinsButtonClick += OutOfCoinsPopup_BuyCoinsButtonClick;
        outOfCoinsPopupFirstTime.BuyCoinsButtonClick += OutOfCoinsPopup_BuyCoinsButtonClick;
        buyCoinsPopupFirstTime.BuyCoinsButtonClick += BuyCoinsPopupFirstTime_BuyCoinsButtonClick;

        // GameLogic may not exist yet when Start runs, so subscribing is deferred to a coroutine.
        StartCoroutine(SubscribeToGameLogic());

        // Assigning through the property re-saves the flag when the stored value is already 1.
        BuyCoinsPopupWasShown = PersistenceManager.GetInt("BuyCoinsPopupWasShown", 0) == 1;
    }

    public void AddPurchasedCoins(long value)
    {
        coinsController.AddCoins(value);
        purchaseConfirmationPopup.Show(value);
    }

    public void ShowOutOfCoinsPopup()
    {
        // Keeps either variant from being shown again while one is already visible.
        if (outOfCoinsPopup.IsShowing || outOfCoinsPopupFirstTime.IsShowing)
            return;

        // gameLogic is set by SubscribeToGameLogic, so this must not run before that coroutine has
        // found GameLogic.
        var day = gameLogic.Day;
        var level = gameLogic.Diamonds.CurrentLevel;
        SlibBridge.SendAfEvent(string.Format("out_of_money_day_{0}_level_{1}", day, level), "");

        // Players who have not yet reached the first-time buy popup get the first-time
        // out-of-coins variant.
        if (BuyCoinsPopupWasShown)
            outOfCoinsPopup.Show();
        else
            outOfCoinsPopupFirstTime.Show();
    }

    private void BuyCoinsPopupFirstTime_BuyCoinsButtonClick()
    {
        // Grants a fixed 500 coins through AddPurchasedCoins, which also shows the purchase
        // confirmation.
        AddPurchasedCoins(500);
    }

    private void GameLogic_MinigamesModeChanged()
    {
        // Only a change into Ad minigame mode grants 10000 coins; other mode changes are ignored.
        if (gameLogic.MinigamesMode == MinigamesMode.Ad)
        {
            coinsController.AddCoins(10000);
        }
    }

    private void GameLogic_SpinFinished()
    {
        CheckAnimation();
    }

    private void OutOfCoinsPopup_BuyCoinsButtonClick()
    {
        // The first click from an out-of-coins popup sets the flag and opens the first-time buy
        // popup instead of the store; later clicks go to the store or ad path.
        if (!BuyCoinsPopupWasShown)
        {
            BuyCoinsPopupWasShown = true;
            buyCoinsPopupFirstTime.Show();
        }
        else
        {
            if (BaseGenericSingleton<ApplicationManager>.Instance.CurrentMode == ApplicationManager.Mode.prch)
            {
                // Without an inited PaymentManager the click does nothing, not even the analytics
                // event.
                if (!BaseGenericSingleton<PaymentManager>.Instance.IsInited)
                    return;

                SlibBridge.SendAfEvent(string.Format("buy_coins_no_coins_splash_click_day_{0}",
                    GameContext.GameLogic.Day), string.Empty);
                BaseGenericSingleton<PopupsManager>.Instance.buyCoinsPopup.Show(PurchaseSource.NoCoinsSplash);
            }
            else
            {
                AdCoins();
            }
        }
    }

    private void AdCoins()
    {
        var adPopup = BaseGenericSingleton<PopupsManager>.Instance.adPopups.adPopupFullScreen;
        // Returns without granting if the ad is already up or its data is not ready, so coins are
        // added only when the ad can be shown.
        if (adPopup.IsShowing || !adPopup.IsSyncDataReady())
            return;

        // Coins are granted before the ad is shown.
        coinsController.AddCoins(3450);
        adPopup.Show(true, AdPopup.AdShowingMode.Purchase, false);
    }

    private void BuyCoinsButtonClick()
    {
        if (BaseGenericSingleton<ApplicationManager>.Instance.CurrentMode == ApplicationManager.Mode.prch)
        {
            // The sound plays even if the payment check below returns early.
            AudioManager.PlaySound("BuyCoinsButtonClick");

            if (!BaseGenericSingleton<PaymentManager>.Instance.IsInited)
                return;

            PurchaseSource source;

            // The analytics event name and the purchase source differ between lobby and slot
            // scenes.
            if (BaseGenericSingleton<ScenesManager>.Instance.IsLobby)
            {
                SlibBridge.SendAfEvent(string.Format("buy_coins_lobby_click_day_{0}", GameContext.GameLogic.Day),
                    string.Empty);
                source = PurchaseSource.LobbyPurchase;
            }
            else
            {
                SlibBridge.SendAfEvent(string.Format("buy_coins_slot_click_day_{0}", GameContext.GameLogic.Day),
                    string.Empty);
                source = PurchaseSource.SlotPurchase;
            }
            BaseGenericSingleton<PopupsManager>.Instance.buyCoinsPopup.Show(source);
        }
        else
        {
            AdCoins();
        }
    }

    private void CheckAnimation()
    {
        var gameLogic = GameContext.GameLogic;

        var maxBet = gameLogic.Bet.MaxBet;
        var money = gameLogic.Coins.Value;

        // Animates while coins are below three maximum bets; e.g. MaxBet 1000 and 2500 coins gives
        // 3000 > 2500, so it animates, while at 3000 coins it stops.
        if (maxBet * 3 > money)
            StartAnimation();
        else
            StopAnimation();
    }

    private void StartAnimation()
    {
        // The animated flag makes start and stop run once per change, so repeated spins do not
        // restart the clip.
        if (!animated)
        {
            animated = true;
            if (animationComponent != null)
                animationComponent.Play();
        }
    }

    private void StopAnimation()
    {
        if (animated)
        {
            animated = false;
            if (animationComponent != null)
            {
                animationComponent.Stop();
                // Samples time 0 to return the object to its rest pose.
                animationComponent.gameObject.SampleAnimation(animationComponent.clip, 0.0f);
            }
        }
    }

    private IEnumerator SubscribeToGameLogic()
    {
        // Polls once per frame until GameLogic exists.
        while (GameContext.GameLogic == null)
            yield return null;

        gameLogic = GameContext.GameLogic;
        gameLogic.SpinFinished += GameLogic_SpinFinished;
        gameLogic.MinigamesModeChanged += GameLogic_MinigamesModeChanged;

        // Sets the animation state once before the first spin finishes.
        CheckAnimation();
    }
}

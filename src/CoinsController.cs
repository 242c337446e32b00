/*
 * Drives the balance panel: an odometer for the Coins balance, a label for the current win,
 * particle effects and the doubler button. Awake publishes the instance; Initialize must then
 * receive the Coins object before other calls, since the methods use it without null checks.
 * Balance changes go through Coins first and then UpdateView moves the odometer. A spin win runs
 * as a coroutine that opens an operation on Coins, plays the coin animation, waits, then closes
 * the operation; the doubler starts from the button and reports back through FinishDoubler.
 */
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

/// <summary>
/// Контроллер для панельки текущего счета.
/// </summary>
public class CoinsController : MonoBehaviour
{
    [SerializeField] protected float animationDuration;

    [SerializeField] protected BuyCoinsController buyCoinsController;

    [SerializeField] protected CoinsAnimation coinsAnimation;

    [SerializeField] protected ParticleSystem coinsFX;

    [SerializeField] protected float delayBeforeFX;

    [SerializeField] protected DoublerButtonController doubleButton;

    [SerializeField] protected Odometer odometer;

    [SerializeField] protected UILabel winLabel;

    private Coins coins;

    private LevelPopup levelPopup;

    /// <summary>
    /// Mirrors the last value written to winLabel; TryEnableDoubleButton checks it together with
    /// Coins.CurrentWin.
    /// </summary>
    private long winLabelValue;

    public static CoinsController Instance { get; private set; }

    protected void Awake()
    {
        Instance = this;
    }

    protected void OnDestroy()
    {
        if (levelPopup != null)
            levelPopup.CoinsChanged -= LevelPopup_CoinsChanged;

        Instance = null;
    }

    protected void Start()
    {
        if (doubleButton != null)
        {
            doubleButton.IsEnabled = false;
            doubleButton.Click += OnDoubleButtonClick;
        }
    }

    public void AddCoins(long value, bool withSound = true)
    {
        coins.Add(value);
        ShowAddCoinsAnimation(withSound);
    }

    public void BuyCoins(long value)
    {
        coins.Buy(value);
        ShowAddCoinsAnimation();
    }

    public void FinishDoubler(long coinsValue)
    {
        coins.FinishDoublerGame(coinsValue);

        // Every finished doubler disables the button, whatever the result.
        TryEnableDoubleButton(false);
        SetWinText(coinsValue);
        // A zero result updates the win label but skips the coin effect and the odometer refresh.
        if (coinsValue > 0)
            ShowAddCoinsAnimation();
    }

    public ExecutingAction GetShowCoinsMovingAction(List<GameLogic.GameTotalWinRecord> gameClassWin)
    {
        // Wraps the coroutine in a CoroutineAction running on this component so the caller can
        // sequence it with other actions.
        return new CoroutineAction(this, ShowCoinsMoving(gameClassWin));
    }

    public void Initialize(Coins coinsLogic)
    {
        coins = coinsLogic;
        odometer.InitializeValue(coins.Value);
        SetWinText(coins.CurrentWin);
        levelPopup = BaseGenericSingleton<PopupsManager>.Instance.inGamePopups.levelPopup;
        // When levelPopup is null, level rewards do not refresh the odometer through this path.
        if (levelPopup != null)
            levelPopup.CoinsChanged += LevelPopup_CoinsChanged;
    }

    public void ShowAddCoinsAnimation(bool withSound = true)
    {
        if (withSound)
            AudioManager.PlaySound("fx-coin-add");
        if (coinsFX != null)
            coinsFX.Play(true);
        UpdateView();
    }

    public void ShowOutOfCoinsPopup()
    {
        buyCoinsController.ShowOutOfCoinsPopup();
    }

    public void TryEnableDoubleButton(bool value)
    {
        if (value)
        {
            // Enabling needs a positive win in both Coins and the label mirror and no doubler
            // played yet; otherwise the button is turned off.
            if (coins.CurrentWin > 0 && winLabelValue > 0 && !coins.DoubleGamePlayed)
                doubleButton.IsEnabled = true;
            else
                doubleButton.IsEnabled = false;
        }
        else
        {
            doubleButton.IsEnabled = false;
        }
    }

    public void UpdateView()
    {
        var value = coins.Value;
        // A drop in balance resets the odometer straight to the new value, while an increase goes
        // through UpdateValue; e.g. target 500 to 300 resets, 500 to 800 updates.
        if (odometer.TargetValue > value)
        {
            odometer.InitializeValue(value);
        }
        else
        {
            odometer.UpdateValue(value);
        }
    }

    public void UpdateWinResult()
    {
        SetWinText(coins.CurrentWin);
    }

    private void LevelPopup_CoinsChanged()
    {
        UpdateView();
    }

    private void OnDoubleButtonClick()
    {
        // Starts only if Coins reports no doubler played; Coins is told first, then
        // MinigamesManager gets the current win.
        if (!coins.DoubleGamePlayed)
        {
        	coins.StartDoublerGame();
              
            var minigamesManager = BaseGenericSingleton<MinigamesManager>.Instance;
            minigamesManager.StartDoublerGame(coins.CurrentWin);
        }
    }

    private void FinishOperationAnimation(int id)
    {
        AudioManager.PlaySound("fx-coin-add");
        coinsFX.Play(true);
        coins.FinishOperation(id);
        UpdateView();
    }

    private void SetWinText(long value)
    {
        winLabelValue = value;
        if (winLabel != null)
            winLabel.text = value.ToString(CultureInfo.InvariantCulture);
    }

    private IEnumerator ShowCoinsMoving(List<GameLogic.GameTotalWinRecord> gameClassWin)
    {
        // A non-positive id means no win operation was opened, and the coroutine ends at once with
        // no animation.
        var id = coins.StartCoinsWin();
        if (id > 0)
        {
            coinsAnimation.Show(gameClassWin);

            // The balance is committed only after delayBeforeFX, so the odometer changes after the
            // coin particles have played that long; the last wait keeps the action running for
            // animationDuration.
            yield return new WaitForSeconds(delayBeforeFX);

            FinishOperationAnimation(id);

            yield return new WaitForSeconds(animationDuration);
        }
    }
}

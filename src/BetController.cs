/*
 * Binds the bet panel to a Bet object: the next and previous buttons step the bet level, the label
 * shows the current value, and each click also opens the bet popup with the value and its crystal
 * price. Start wires the buttons and fetches the popup. Initialize must be called before any click
 * or UpdateView, since those use bet without a null check. Update keeps buttonAnimation playing
 * only while a higher level is allowed and buttons are enabled, and free-spin mode disables both
 * buttons.
 */
using System.Globalization;
using UnityEngine;

/// <summary>
/// Контроллер для панельки управления значением ставки.
/// </summary>
public class BetController : MonoBehaviour
{
    [SerializeField] protected UILabel betLabel;

    [SerializeField] protected Animation buttonAnimation;

    [SerializeField] protected Animation hideAnimation;

    [SerializeField] protected UIButton nextButton;

    [SerializeField] protected UIButton prevButton;

    private BetPopup betPopup;
    private bool isEnabledButtons;
    private Bet bet;

    protected void Start()
    {
        nextButton.SetEventDelegate(NextBet_Click);
        prevButton.SetEventDelegate(PrevBet_Click);
        betPopup = BaseGenericSingleton<PopupsManager>.Instance.inGamePopups.betPopup;
        isEnabledButtons = true;
    }

    protected void Update()
    {
        if (bet != null && buttonAnimation != null)
        {
            // Play or Stop runs only when the wanted state differs from isPlaying, not every
            // frame; e.g. entering free spins makes allowChangeBet false and stops a playing
            // animation once.
            var allowChangeBet = bet.IsAllowNextBetLevel && isEnabledButtons;
            if (allowChangeBet != buttonAnimation.isPlaying)
            {
                if (allowChangeBet)
                    buttonAnimation.Play();
                else
                    buttonAnimation.Stop();
            }
        }
    }

    public void ShowHidingAnimation()
    {
        if (hideAnimation != null)
            hideAnimation.Play();
    }

    public void StopHidingAnimation()
    {
        if (hideAnimation == null)
            return;
        hideAnimation.Stop();
        // Samples the clip at its end so the object is left in the final hidden pose rather than
        // wherever Stop froze it.
        hideAnimation.gameObject.SampleAnimation(hideAnimation.clip, hideAnimation.clip.length);
    }

    public void Initialize(Bet betLogic)
    {
        bet = betLogic;
        // Passing false shows the value without opening the popup.
        UpdateValue(bet.Value, false);
    }

    public void SetFreeSpinMode(bool value)
    {
        // Free spins lock the bet; isEnabledButtons also feeds the animation check in Update.
        isEnabledButtons = !value;
        nextButton.isEnabled = isEnabledButtons;
        prevButton.isEnabled = isEnabledButtons;
    }

    public void UpdateView()
    {
        UpdateValue(bet.Value, false);
    }

    protected void NextBet_Click()
    {
        if (bet.IsAllowNextBetLevel)
            bet.SetNextLevel();
        // Runs even when the level did not change, so a click at the top level still shows the
        // popup with the current value.
        UpdateValue(bet.Value);
    }

    protected void PrevBet_Click()
    {
        if (bet.IsAllowPrevBetLevel)
            bet.SetPrevLevel();
        UpdateValue(bet.Value);
    }

    private void UpdateValue(long value, bool showPopup = true)
    {
        // Invariant culture so the label text does not depend on the device locale.
        var valueString = value.ToString(CultureInfo.InvariantCulture);
        betLabel.text = valueString;

        if (showPopup)
        {
            var valueCrystalsString = StringUtility.FormatWithMetricPrefix(bet.CrystalPrice);
            betPopup.Show(valueString, valueCrystalsString);
        }
    }
}

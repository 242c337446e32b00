/*
 * Shows one of six animated splash popups for a win class or for the free-spins outro. It raises
 * HideWinPopup whenever any splash reports that it has hidden. Start wires every splash's Hided
 * event to the same handler, so the event fires whichever splash closed, and it carries the class
 * from the latest Show call. ForceHide asks all six splashes to hide.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class WinPopup : MonoBehaviour
{
    #region Events

    public event EventHandler<HideWinPopupArgs> HideWinPopup;

    #endregion

    [SerializeField]
    protected AnimatedWinPopup bigWinSplash;
    [SerializeField]
    protected AnimatedWinPopup fiveOfAKindSplash;
    [SerializeField]
    protected AnimatedWinPopup freeSpinsIntroSplash;
    [SerializeField]
    protected AnimatedWinPopup freeSpinsOutroSplash;
    [SerializeField]
    protected AnimatedWinPopup megaWinSplash;
    [SerializeField]
    protected AnimatedWinPopup ultraWinSplash;

    /// <summary>
    /// Only Show sets this, so a hide raised by the free-spins outro carries the class from the
    /// previous Show.
    /// </summary>
    private GameLogic.GameClassWin classWin;

    protected void Start()
    {
        bigWinSplash.Hided += Splash_Hided;
        fiveOfAKindSplash.Hided += Splash_Hided;
        megaWinSplash.Hided += Splash_Hided;
        ultraWinSplash.Hided += Splash_Hided;
        freeSpinsIntroSplash.Hided += Splash_Hided;
        freeSpinsOutroSplash.Hided += Splash_Hided;
    }

    public void ForceHide()
    {
        bigWinSplash.Hide();
        fiveOfAKindSplash.Hide();
        freeSpinsIntroSplash.Hide();
        freeSpinsOutroSplash.Hide();
        megaWinSplash.Hide();
        ultraWinSplash.Hide();
    }

    public void FreeSpinsOutro(long number)
    {
        freeSpinsOutroSplash.Show(number);
    }

    public void Show(GameLogic.GameClassWin classWin, long value)
    {
        Logger.LogFormat("Show win popup {0}", LoggerGroups.UI, classWin);
        // The class is stored before the switch, so it is updated even when the switch throws.
        this.classWin = classWin;
        switch (classWin)
        {
            case GameLogic.GameClassWin.cwBig:
                bigWinSplash.Show(value);
                break;

            case GameLogic.GameClassWin.cwExtraBig:
                megaWinSplash.Show(value);
                break;

            case GameLogic.GameClassWin.cwUltraBig:
                ultraWinSplash.Show(value);
                break;

            case GameLogic.GameClassWin.cw5OfKind:
                fiveOfAKindSplash.Show(value);
                break;

            case GameLogic.GameClassWin.cwFreeSpin:
                freeSpinsIntroSplash.Show(value);
                break;

            // cwAdvertise shows nothing, so no splash raises Hided for it; any class not listed
            // throws ArgumentOutOfRangeException.
            case GameLogic.GameClassWin.cwAdvertise:
                break;
            default:
                throw new ArgumentOutOfRangeException("classWin");
        }
    }

    private void Splash_Hided()
    {
        OnHided();
    }

    /// <summary>
    /// Waits one frame and then raises the hide event as if a splash had closed; intended to be run
    /// through StartCoroutine.
    /// </summary>
    protected IEnumerator HideCorutine()
    {
        yield return null;
        OnHided();
    }

    protected void OnHided()
    {
        OnHideWinPopup(new HideWinPopupArgs {ClassWin = classWin});
    }

    private void OnHideWinPopup(HideWinPopupArgs e)
    {
        // Copies the delegate to a local before the null check, so the delegate that is checked is
        // the same one that is invoked.
        EventHandler<HideWinPopupArgs> handler = HideWinPopup;
        if (handler != null)
            handler(this, e);
    }

    #region Nested EventArgs Classes

    public class HideWinPopupArgs : EventArgs
    {
        #region Properties

        public GameLogic.GameClassWin ClassWin { get; set; }

        #endregion
    }

    #endregion
}

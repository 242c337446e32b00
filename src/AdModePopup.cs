/*
 * Offers the player ad mode for minigames. Showing the popup, rejecting and accepting each send an
 * event through SlibBridge, tagged with the current turn number. Only accepting switches
 * GameLogic's MinigamesMode to Ad before the popup hides.
 */
using UnityEngine;

public class AdModePopup : AnimatedPopup
{
    [SerializeField]
    protected UIButton noButton;
    [SerializeField]
    protected UIButton okButton;   

    protected override void Start()
    {
        base.Start();
        // EventDelegate.Set replaces whatever delegates the button already had, so running Start
        // again does not stack handlers.
        EventDelegate.Set(okButton.onClick, OkButtonClick);
        EventDelegate.Set(noButton.onClick, NoButtonClick);
    }

    public override void Show()
    {
        base.Show();

        var message = string.Format("admodesplash_shown_launchno_{0}", GameContext.GameLogic.Turn);
        SlibBridge.SendEvent(message, 13);
    }

    private void NoButtonClick()
    {
        var message = string.Format("admode_reject_launchno_{0}", GameContext.GameLogic.Turn);
        SlibBridge.SendEvent(message, 12);
        Hide();
    }

    private void OkButtonClick()
    {
        var message = string.Format("admode_accept_launchno_{0}", GameContext.GameLogic.Turn);
        SlibBridge.SendEvent(message, 11);
        GameContext.GameLogic.MinigamesMode = MinigamesMode.Ad;
        Hide();
    }
}

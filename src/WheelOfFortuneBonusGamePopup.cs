/*
 * Adds turn-tagged events to BonusGamePopup's show, close and install actions. At turn 3, showing
 * sends "Wheel_Ad_Show_3" with code 8; close and install both send code 9.
 */
using UnityEngine;


public class WheelOfFortuneBonusGamePopup : BonusGamePopup
{
    protected override void OnCloseButtonClick()
    {
        base.OnCloseButtonClick();
        int turn = GameContext.GameLogic.Turn;
        SlibBridge.SendEvent(string.Format("Wheel_Ad_Cancel_{0}", turn), 9);
    }

    protected override void OnInstallButtonClick()
    {
        base.OnInstallButtonClick();
        int turn = GameContext.GameLogic.Turn;
        SlibBridge.SendEvent(string.Format("Wheel_Ad_Click_{0}", turn), 9);
    }

    public override void Show()
    {
        base.Show();
        int turn = GameContext.GameLogic.Turn;
        SlibBridge.SendEvent(string.Format("Wheel_Ad_Show_{0}", turn), 8);
    }
}

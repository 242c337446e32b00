/*
 * Applies the enable parameter to the spin button and, only when the value actually changes,
 * passes the same value to the coins controller's double button, then finishes.
 */
using HutongGames.PlayMaker;

[ActionCategory("Multi slot")]
public class EnableSpinButton : GameStateFsmAction
{
    public FsmBool enable;

    public override void OnEnter()
    {
        base.OnEnter();
        if (spinButtonController.IsButtonEnable != enable.Value)
        {
            spinButtonController.IsButtonEnable = enable.Value;
            coinsController.TryEnableDoubleButton(enable.Value);
        }
        FinishState();
    }
}

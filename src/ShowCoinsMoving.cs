/*
 * Runs the coins-moving animation for the spin's total win inside a one-step LinearMultyAction and
 * marks the state to finish without waiting for it.
 */
using HutongGames.PlayMaker;

[ActionCategory("Multi slot")]
public class ShowCoinsMoving : GameStateFsmAction
{
    public override void OnEnter()
    {
        base.OnEnter();
        SpinResult spinResult = GameLogic.SpinResult;

        ExecutingAction coinsAction = coinsController.GetShowCoinsMovingAction(spinResult.TotalWin);
        LinearMultyAction action = new LinearMultyAction(coinsAction);
        action.Execute();
        FinishState();
    }
}

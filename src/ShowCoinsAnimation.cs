/*
 * Starts the coins-moving animation for the spin's total win and marks the state to finish without
 * waiting for the animation to end.
 */
using HutongGames.PlayMaker;

[ActionCategory("Multi slot")]
public class ShowCoinsAnimation : GameStateFsmAction
{
    public override void OnEnter()
    {
        base.OnEnter();
        SpinResult spinResult = GameContext.GameLogic.SpinResult;

        ExecutingAction coinsAction = coinsController.GetShowCoinsMovingAction(spinResult.TotalWin);
        coinsAction.Execute();
        FinishState();
    }
}

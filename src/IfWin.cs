/*
 * Answers yes when the current spin result reports a win; a spin result must already exist.
 */
using HutongGames.PlayMaker;

[ActionCategory("Multi slot")]
public class IfWin : ConditionState
{
    protected override bool Condition()
    {
        return GameContext.GameLogic.SpinResult.IsWin();
    }
}

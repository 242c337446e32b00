/*
 * PlayMaker condition that is true only when a current spin result exists and carries a freeze
 * line.
 */
using HutongGames.PlayMaker;

[ActionCategory("Multi slot")]
public class IfHasFreezeLine : ConditionState
{
    #region Overrides
    protected override bool Condition()
    {
        GameLogicWrapper gameLogic = GameContext.GameLogic;
        SpinResult spinResult = gameLogic.SpinResult;
        return (spinResult != null && spinResult.FreezeLine != null);
    }

    #endregion
}

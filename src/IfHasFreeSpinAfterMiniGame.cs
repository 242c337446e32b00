/*
 * PlayMaker condition that yields false both when the current spin result is missing and when it
 * is present.
 */
using HutongGames.PlayMaker;

[ActionCategory("Multi slot")]
public class IfHasFreeSpinAfterMiniGame : ConditionState
{
    #region Overrides

    protected override bool Condition()
    {
        GameLogicWrapper gameLogic = GameContext.GameLogic;
        SpinResult spinResult = gameLogic.SpinResult;
        if (spinResult == null)
            return false;

        return false;
    }

    #endregion
}

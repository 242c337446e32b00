/*
 * Answers yes when either the current or the next game mode is free spin, so it holds both during
 * free spins and when they are about to start.
 */
using HutongGames.PlayMaker;

[ActionCategory("Multi slot")]
public class IfFreeSpinMode : ConditionState
{
    protected override bool Condition()
    {
        return GameContext.GameLogic.GameMode == global::GameLogic.GameState.gsFreespin ||
               GameContext.GameLogic.NextGameMode == global::GameLogic.GameState.gsFreespin;
    }
}

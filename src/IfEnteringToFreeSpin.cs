/*
 * Condition action that answers yes when the game logic reports that free-spin mode is being
 * entered.
 */
using HutongGames.PlayMaker;

[ActionCategory("Multi slot")]
public class IfEnteringToFreeSpin : ConditionState
{
    protected override bool Condition() { return GameLogic.IsEnteringToFreeSpinMode; }
}

/*
 * Condition action that answers yes when the game logic reports that free-spin mode is being left.
 */
using HutongGames.PlayMaker;

[ActionCategory("Multi slot")]
public class IfExitingSpinMode : ConditionState
{
    protected override bool Condition()
    {
        return GameLogic.IsExitingFromFreeSpinMode;
        
    }
}

/*
 * Answers yes only when a spin result exists and carries an advertise line; before any spin it
 * answers no.
 */
using HutongGames.PlayMaker;

[ActionCategory("Multi slot")]
public class IfHasAdvertiseLine : ConditionState
{
    protected override bool Condition()
    {
        GameLogicWrapper gameLogic = GameContext.GameLogic;
        SpinResult spinResult = gameLogic.SpinResult;

        return spinResult != null && spinResult.AdvertiseLine != null;
    }
}

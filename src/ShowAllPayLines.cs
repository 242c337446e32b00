/*
 * Runs the visualiser's show-all-lines animation for the current spin result as a terminated
 * action.
 */
using HutongGames.PlayMaker;

[ActionCategory("Multi slot")]
public class ShowAllPayLines : TerminatedAction
{
    protected override ExecutingAction GetAction()
    {
        return winVisualiser.GetShowAllLinesAction(GameLogic.SpinResult);
    }
}

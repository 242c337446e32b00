/*
 * Shows the simple win line at lineIndex for the current spin. When hideLine is set, the state
 * finishes once the line action has finished. A spin button press ends it early by breaking the
 * running action's connections and terminating it.
 */
using HutongGames.PlayMaker;

[ActionCategory("Multi slot")]
public class ShowSinglePayLine : TerminatedAction
{
    public FsmInt lineIndex;
    public FsmBool hideLine;

    /// <summary>
    /// An unset hideLine parameter counts as false.
    /// </summary>
    private bool Hide { get { return hideLine != null && hideLine.Value; } }

    protected override ExecutingAction GetAction()
    {
        SpinResult spinResult = GameLogic.SpinResult;
        global::GameLogic.GameWinRecord record = spinResult.AllSimpleLines[lineIndex.Value];

        return winVisualiser.GetShowSingleLineAction(record, Hide);
    }

    protected override void TerminationUpdate()
    {
        if (finished && Hide)
        {
            FinishState();
        }
        else if (spinButtonController.Pressed)
        {
            terminatedAction.BreakConnections();
            ((ITerminated)terminatedAction).Terminate();
            FinishState();
        }
    }
}

/*
 * Classifies the current spin by its number of simple win lines. It fires noLinesEvent for 0,
 * singleLineEvent for 1, and multyLinesEvent for 2 or more. An unset event is skipped, and the
 * state finishes on the next update either way.
 */
using GameLogic;
using HutongGames.PlayMaker;

[ActionCategory("Multi slot")]
public class EstimatePayLinesCount : GameStateFsmAction
{
    public FsmEvent noLinesEvent;
    public FsmEvent singleLineEvent;
    public FsmEvent multyLinesEvent;

    private void FireEvent(FsmEvent fsmEvent)
    {
        if (fsmEvent != null)
        {
            Fsm.Event(fsmEvent);
        }
    }

    public override void OnEnter()
    {
        base.OnEnter();

        SpinResult spinResult = GameLogic.SpinResult;

        int linesCount = spinResult.AllSimpleLines.Count;
        if (linesCount > 0)
        {
            if (linesCount > 1)
            {
                FireEvent(multyLinesEvent);
            }
            else
            {
                FireEvent(singleLineEvent);
            }
        }
        else
        {
            FireEvent(noLinesEvent);
        }

        FinishState();
    }
}

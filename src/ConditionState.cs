/*
 * Base class for yes/no actions: on entry the subclass's Condition selects yesEvent or noEvent, an
 * unset event is skipped, and the state is marked to finish on the next update.
 */
using HutongGames.PlayMaker;

public abstract class ConditionState : GameStateFsmAction
{
    public FsmEvent yesEvent;
    public FsmEvent noEvent;

    protected abstract bool Condition();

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

        if (Condition())
        {
            FireEvent(yesEvent);
        }
        else
        {
            FireEvent(noEvent);
        }

        FinishState();
    }
}

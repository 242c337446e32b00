/// <summary>
/// Starts several actions at once and continues only after all of them have finished. Each inner
/// action's follower is set to one shared CounterAction sized to their number, and this step's
/// NextActions are stored on that counter. For example, three inner actions make a counter of
/// three, so the next step runs on the third completion. An empty list just passes through.
/// </summary>
public class ParallelMultyAction : ExecutingAction
{
    private readonly ExecutingAction[] firstActions = null;
    private readonly ExecutingAction lastAction = null;

    public ParallelMultyAction(params ExecutingAction[] actions)
    {
        if (actions.Length > 0)
        {
            firstActions = actions;
            lastAction = new CounterAction(actions.Length);

            foreach (var firstAction in firstActions)
            {
                firstAction.NextAction = lastAction;
            }
        }
        else
        {
            firstActions = null;
        }
    }

    public override ExecutingAction[] NextActions
    {
        get { return lastAction != null ? lastAction.NextActions : base.NextActions; }
        set
        {
            if (lastAction != null)
            {
                lastAction.NextActions = value;
            }
            else
            {
                base.NextActions = value;
            }
        }
    }

    public override void Execute()
    {
        if (firstActions != null)
        {
            foreach (var firstAction in firstActions)
            {
                firstAction.Execute();
            }
        }
        else
        {
            InvokeNextActions();
        }
    }
}

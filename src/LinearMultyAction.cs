/// <summary>
/// Wraps several actions as one step that runs them in sequence. The constructor links each action
/// to the next, and Execute starts the first one. NextActions reads and writes the last action's
/// followers, so whatever is attached after this wrapper runs when the sequence ends. The
/// constructor overwrites the followers of every inner action except the last. With no actions it
/// behaves as a plain pass-through step.
/// </summary>
public class LinearMultyAction : ExecutingAction
{
    protected ExecutingAction firstAction = null;
    protected ExecutingAction lastAction = null;

    public LinearMultyAction(params ExecutingAction[] actions)
    {
        if (actions.Length > 1)
        {
            for (int i = 0; i < actions.Length - 1; ++i)
            {
                actions[i].NextAction = actions[i + 1];
            }
        }

        if (actions.Length > 0)
        {
            firstAction = actions[0];
            lastAction = actions[actions.Length - 1];
        }
        else
        {
            firstAction = null;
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

    public override void BreakConnections()
    {
        if (firstAction != null)
        {
            firstAction.BreakConnections();
        }
        else
        {
            base.BreakConnections();
        }
    }

    public override void Execute()
    {
        if (firstAction != null)
        {
            firstAction.Execute();
        }
        else
        {
            InvokeNextActions();
        }
    }
}

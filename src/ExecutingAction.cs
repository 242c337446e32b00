/// <summary>
/// Base of a chain of steps: each action does its work in Execute, then InvokeNextActions runs
/// every non-null follower in array order. NextAction reads the first follower, and setting it
/// replaces the whole array with one element. BreakConnections clears the links recursively down
/// the chain. Empty returns a new pass-through step on each access.
/// </summary>
public abstract class ExecutingAction
{
    public static ExecutingAction Empty
    {
        get { return new EmptyExecutingAction(); }
    }

    public ExecutingAction NextAction
    {
        get
        {
            if (NextActions != null && NextActions.Length > 0)
            {
                return NextActions[0];
            }
            return null;
        }
        set { NextActions = new[] { value }; }
    }

    public virtual ExecutingAction[] NextActions { get; set; }

    public abstract void Execute();

    public virtual void BreakConnections()
    {
        if (NextActions != null)
        {
            foreach (var action in NextActions)
            {
                if (action != null)
                {
                    action.BreakConnections();
                }
            }
            NextActions = null;
        }
    }

    protected void InvokeNextActions()
    {
        if (NextActions != null)
        {
            foreach (var action in NextActions)
            {
                if (action != null)
                {
                    action.Execute();
                }
            }
        }
    }

    private class EmptyExecutingAction : ExecutingAction
    {
        public override void Execute()
        {
            InvokeNextActions();
        }
    }
}

/*
 * Runs a delegate synchronously as a chain step, skipping a null one, and then continues to the
 * following actions.
 */
using System;

public class FunctionalityAction : ExecutingAction
{
    private readonly Action function;

    public FunctionalityAction(Action function)
    {
        this.function = function;
    }

    public override void Execute()
    {
        if (function != null)
        {
            function();
        }
        InvokeNextActions();
    }
}

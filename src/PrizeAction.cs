/// <summary>
/// Base for chain actions that report a coin Prize set by subclasses.
/// </summary>
public abstract class PrizeAction : ExecutingAction
{
    public long Prize { get; protected set; }
}

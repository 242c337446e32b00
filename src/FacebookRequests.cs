/// <summary>
/// Lists the actions and states of Facebook app requests, with implicit values that start at zero.
/// </summary>
public enum FBAppRequestActionType
{
    Send,
    AskFor,
    Turn,
    Undefined,
}

public enum FBAppRequestState
{
    Pending,
    Deleted
}

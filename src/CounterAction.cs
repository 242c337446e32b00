/// <summary>
/// Passes control on once Execute has been called Count times, and again on every later call,
/// because the counter never resets; a Count of zero passes on at the first call.
/// </summary>
public class CounterAction : ExecutingAction
{
    private int executionTimes;

    public CounterAction(int count)
    {
        executionTimes = 0;
        Count = count;
    }

    public int Count { get; private set; }

    public override void Execute()
    {
        ++executionTimes;
        if (executionTimes >= Count)
        {
            InvokeNextActions();
        }
    }
}

// Stand-in for NGUI's EventDelegate (NGUI cannot run here): a callback held in the lists that
// buttons, toggles, scroll bars and tweens execute. Two delegates of the same callback are equal,
// so a list can be asked whether it holds one, or have one removed.
using System.Collections.Generic;

public class EventDelegate
{
    public delegate void Callback();

    readonly Callback callback;

    public EventDelegate(Callback callback)
    {
        this.callback = callback;
    }

    public override bool Equals(object other)
    {
        EventDelegate that = other as EventDelegate;
        return that != null && Equals(callback, that.callback);
    }

    public override int GetHashCode()
    {
        return callback == null ? 0 : callback.GetHashCode();
    }

    /// <summary>Replaces what the list holds with the one callback.</summary>
    public static void Set(List<EventDelegate> list, Callback callback)
    {
        list.Clear();
        list.Add(new EventDelegate(callback));
    }

    /// <summary>Adds the callback unless the list already holds it.</summary>
    public static void Add(List<EventDelegate> list, Callback callback)
    {
        EventDelegate added = new EventDelegate(callback);
        if (!list.Contains(added))
            list.Add(added);
    }

    /// <summary>Runs the callbacks in order; those a callback adds or removes count from the next run.</summary>
    public static void Execute(List<EventDelegate> list)
    {
        if (list == null)
            return;
        foreach (EventDelegate each in list.ToArray())
            if (each != null && each.callback != null)
                each.callback();
    }
}

/*
 * The game's event bus: listeners subscribe to an event by name and a broadcast calls every
 * listener of that name, in the order they subscribed. Each form (no argument, one, two) keeps its
 * own listeners. A broadcast that no one listens to does nothing (MessengerMode.DONT_REQUIRE_LISTENER).
 */
using System.Collections.Generic;

/// <summary>
/// The table is static, so listeners stay until removed, across scenes and objects; a listener
/// whose object is gone must still be removed.
/// </summary>
public static class Messenger
{
    private static readonly Dictionary<string, Callback> eventTable = new Dictionary<string, Callback>();

    public static void AddListener(string eventType, Callback handler)
    {
        Callback callback;
        // When the name is absent, TryGetValue leaves callback null, and null plus handler is just
        // handler, so the first listener needs no special case.
        eventTable.TryGetValue(eventType, out callback);
        // Adding the same handler twice makes it run twice per broadcast, and each RemoveListener
        // then takes away one of them.
        eventTable[eventType] = callback + handler;
    }

    public static void RemoveListener(string eventType, Callback handler)
    {
        Callback callback;

        if (eventTable.TryGetValue(eventType, out callback))
        {
            // Subtraction drops the last matching entry of the delegate; a handler that was never
            // added leaves it unchanged.
            callback -= handler;

            if (callback == null)
            {
                // An empty entry is removed, so the table never holds a null delegate and
                // Broadcast finds no entry for that name.
                eventTable.Remove(eventType);
            }
            else
            {
                eventTable[eventType] = callback;
            }
        }
    }

    public static void Broadcast(string eventType)
    {
        Callback callback;

        if (eventTable.TryGetValue(eventType, out callback))
        {
            // Delegates are immutable, so listeners added or removed by a listener during this
            // call take effect from the next broadcast. An exception in one listener stops the
            // ones after it.
            callback();
        }
    }
}

/// <summary>
/// Each type argument gets its own static table: Messenger&lt;int&gt; and Messenger&lt;string&gt;
/// never share listeners, even for the same event name.
/// </summary>
public static class Messenger<T>
{
    private static readonly Dictionary<string, Callback<T>> eventTable = new Dictionary<string, Callback<T>>();

    public static void AddListener(string eventType, Callback<T> handler)
    {
        Callback<T> callback;
        eventTable.TryGetValue(eventType, out callback);
        eventTable[eventType] = callback + handler;
    }

    public static void RemoveListener(string eventType, Callback<T> handler)
    {
        Callback<T> callback;

        if (eventTable.TryGetValue(eventType, out callback))
        {
            callback -= handler;

            if (callback == null)
            {
                eventTable.Remove(eventType);
            }
            else
            {
                eventTable[eventType] = callback;
            }
        }
    }

    public static void Broadcast(string eventType, T arg1)
    {
        Callback<T> callback;

        if (eventTable.TryGetValue(eventType, out callback))
        {
            callback(arg1);
        }
    }
}

/// <summary>
/// Listeners are told apart by both type arguments, so Messenger&lt;int, string&gt; and
/// Messenger&lt;string, int&gt; keep separate tables.
/// </summary>
public static class Messenger<T, U>
{
    private static readonly Dictionary<string, Callback<T, U>> eventTable = new Dictionary<string, Callback<T, U>>();

    public static void AddListener(string eventType, Callback<T, U> handler)
    {
        Callback<T, U> callback;
        eventTable.TryGetValue(eventType, out callback);
        eventTable[eventType] = callback + handler;
    }

    public static void RemoveListener(string eventType, Callback<T, U> handler)
    {
        Callback<T, U> callback;

        if (eventTable.TryGetValue(eventType, out callback))
        {
            callback -= handler;

            if (callback == null)
            {
                eventTable.Remove(eventType);
            }
            else
            {
                eventTable[eventType] = callback;
            }
        }
    }

    public static void Broadcast(string eventType, T arg1, U arg2)
    {
        Callback<T, U> callback;

        if (eventTable.TryGetValue(eventType, out callback))
        {
            callback(arg1, arg2);
        }
    }
}

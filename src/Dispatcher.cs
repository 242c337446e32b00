/*
 * Two settable delegates for running an action on the app or UI thread.
 */
using System;

public static class Dispatcher
{
    public static Action<Action> InvokeOnAppThread { get; set; }

    public static Action<Action> InvokeOnUIThread { get; set; }
}

// Stand-in for NGUI's EventDelegate (NGUI cannot run here): a callback held in the lists that
// buttons, toggles, scroll bars and tweens execute. Two delegates of the same callback are equal,
// so a list can be asked whether it holds one, or have one removed. One a scene sets up names its
// target script and method, so that a clone of the scene's object calls the clone's script.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.ExceptionServices;
using UnityEngine;

[Serializable]
public class EventDelegate
{
    public delegate void Callback();

    readonly Callback callback;

    [SerializeField]
    MonoBehaviour target;

    [SerializeField]
    string methodName;

    EventDelegate()
    {
    }

    public EventDelegate(Callback callback)
    {
        this.callback = callback;
    }

    public EventDelegate(MonoBehaviour target, string methodName)
    {
        this.target = target;
        this.methodName = methodName;
    }

    public override bool Equals(object other)
    {
        EventDelegate that = other as EventDelegate;
        return that != null && Equals(callback, that.callback) && ReferenceEquals(target, that.target) && methodName == that.methodName;
    }

    public override int GetHashCode()
    {
        return callback == null ? (methodName ?? string.Empty).GetHashCode() : callback.GetHashCode();
    }

    void Invoke()
    {
        if (callback != null)
            callback();
        else if (target != null)
        {
            try
            {
                target.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null).Invoke(target, null);
            }
            catch (TargetInvocationException e)
            {
                ExceptionDispatchInfo.Capture(e.InnerException).Throw();
            }
        }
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
            if (each != null)
                each.Invoke();
    }
}

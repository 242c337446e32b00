/*
 * Extension helpers for UI widgets and game objects. Both SetEventDelegate overloads clear a
 * toggle's or button's handler list and leave the given callback as its only handler.
 * GetComponentByInterface returns the first MonoBehaviour on the object that implements the
 * requested type, or null if none does.
 */
using UnityEngine;

public static class GameObjectUtility
{
    public static void SetEventDelegate(this UIToggle toggle, EventDelegate.Callback callback)
    {
        toggle.onChange.Clear();
        toggle.onChange.Add(new EventDelegate(callback));
    }

    public static void SetEventDelegate(this UIButton button, EventDelegate.Callback callback)
    {
        button.onClick.Clear();
        button.onClick.Add(new EventDelegate(callback));
    }

    public static TInterfaceType GetComponentByInterface<TInterfaceType>(this GameObject gameObject) where TInterfaceType : class
    {
        var behaviours = gameObject.GetComponents<MonoBehaviour>();
        foreach (var behaviour in behaviours)
        {
            var interfaceComponent = behaviour as TInterfaceType;
            if (interfaceComponent != null)
            {
                return interfaceComponent;
            }
        }

        return null;
    }
}

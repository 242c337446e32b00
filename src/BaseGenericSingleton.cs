/*
 * Supplies the typed static Instance slot that BaseSingleton's Awake fills through StoreInstance
 * and reads through GetInstance for its uniqueness check.
 */
using UnityEngine;

/// <summary>
/// Abstract singleton.
/// </summary>
/// <typeparam name="T">Type of manager.</typeparam>
public class BaseGenericSingleton<T> : BaseSingleton where T : BaseGenericSingleton<T>
{
    public static T Instance
    {
        get; private set;
    }

    protected override void StoreInstance()
    {
        Instance = (T)this;
    }

    protected override BaseSingleton GetInstance()
    {
        return Instance;
    }
}

/*
 * Lazily resolves one component of type T: Instance first looks for an existing T in the loaded
 * scenes, and otherwise creates a GameObject named after the type and adds T to it. In either case
 * the object is kept alive across scene loads. OnApplicationQuit drops the cached reference, so
 * the next access repeats the lookup.
 */
using System;
using UnityEngine;

/// <summary>
/// Base class for managers.
/// </summary>
/// <typeparam name="T">Type of manager.</typeparam>
public class BaseGenericManager<T> : MonoBehaviour where T : BaseGenericManager<T>
{
    private static T instance;

    public static T Instance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType(typeof(T)) as T;
                if (instance != null)
                {
                    DontDestroyOnLoad(instance.gameObject);
                }
            }
            if (instance == null)
            {
                var managerObject = new GameObject(typeof(T) + " (Manager)");
                instance = managerObject.AddComponent(typeof(T)) as T;
                if (instance != null)
                {
                    DontDestroyOnLoad(instance.gameObject);
                }
            }

            return instance;
        }
    }

    protected void OnApplicationQuit()
    {
        instance = null;
    }
}

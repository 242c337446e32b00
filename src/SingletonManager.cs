/*
 * During Awake, instantiates a copy of each listed singleton prefab whose type has no stored
 * instance yet, or whose stored instance is that prefab itself.
 */
using UnityEngine;

/// <summary>
/// Manager that handles singletons.
/// </summary>
public class SingletonManager : MonoBehaviour
{
    /// <summary>
    /// All scene singletons.
    /// </summary>
    public BaseSingleton[] singletons;

    public void Awake()
    {
        foreach (BaseSingleton script in singletons)
        {
            InitializeSingleton(script);
        }
    }

    private static void InitializeSingleton(BaseSingleton singleton)
    {
        if (singleton.IsUnique())
        {
            Object result = Instantiate(singleton.gameObject);
            // Instantiate appends "(Clone)" to the name, so the copy is renamed to match its
            // source.
            result.name = singleton.gameObject.name;
        }
    }
}

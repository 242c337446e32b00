/*
 * Sets itself as Instance in Awake, maps string keys to effect prefabs and takes effect instances
 * from a pool of capacity 32.
 */
using System.Collections.Generic;
using UnityEngine;

public class EffectsManager : MonoBehaviour
{
    public EffectPrefabInformation[] effectsPrefabs;

    private Dictionary<string, Effect> effectsDictionary;

    private Pool<Effect> effectsPool;

    private Transform cachedTransform;

    public static EffectsManager Instance
    {
        get;
        private set;
    }
    public Transform CachedTransform
    {
        get
        {
            if (cachedTransform == null)
            {
                cachedTransform = transform;
            }
            return cachedTransform;
        }
    }

    protected void Awake()
    {
        Instance = this;

        effectsPool = new Pool<Effect>(32);

        MakeDictionary();
    }

    public Effect ShowEffect(string key)
    {
        // An unknown key throws KeyNotFoundException; the dictionary exists only after Awake.
        var prefab = effectsDictionary[key];
        var effect = this.effectsPool.GetObject(prefab.gameObject, null);
        return effect;
    }

    private void MakeDictionary()
    {
        this.effectsDictionary = new Dictionary<string, Effect>(effectsPrefabs.Length);

        foreach (var prefabInformation in effectsPrefabs)
        {
            // Add throws on a duplicate or null key, so repeated keys make Awake fail.
            effectsDictionary.Add(prefabInformation.key, prefabInformation.effect);
        }
    }
}

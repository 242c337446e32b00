/*
 * Pairs an Effect prefab with the key EffectsManager looks it up by.
 */
using System;
using UnityEngine;

[Serializable]
public class EffectPrefabInformation
{
    public Effect effect;
    public string key;
}

// Stand-in for the effects pack's EffectSettings and CollisionInfo (particle effect settings): an
// effect's visibility flag, and its collision handler, which has no effect to play here.
using UnityEngine;

public class EffectSettings : MonoBehaviour
{
    public bool IsVisible = true;

    public void OnCollisionHandler(CollisionInfo collisionInfo)
    {
    }
}

/// <summary>Where an effect hit something; an empty one says only that it did.</summary>
public class CollisionInfo
{
}

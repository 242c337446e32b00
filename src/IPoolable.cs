/*
 * A pooled object: Prefab records its source, FreeToUse reports whether it is available, and Use
 * claims it.
 */
using UnityEngine;



/// <summary>
/// Defines an instance that can be used to optimize performance.
/// </summary>
public interface IPoolable
{
    GameObject Prefab { get; set; }

    bool FreeToUse { get; }

    void Use();
}

/*
 * Lists the game variants; the implicit values make MultiSlot 0 and Hybrid 1, so an unset value is
 * MultiSlot.
 */
using UnityEngine;

/// <summary>
/// Available game type for class selection, create new type if needed.
/// </summary>
public enum GameType
{
    MultiSlot,
    Hybrid
}

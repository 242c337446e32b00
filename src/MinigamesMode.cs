/*
 * The values are implicit: Coins is 0, Ad is 1 and AdAndCoins is 2, so an unset value is Coins.
 */
using UnityEngine;

/// <summary>
/// Available minigame types.
/// </summary>
public enum MinigamesMode
{
    Coins,
    Ad,
    AdAndCoins
}

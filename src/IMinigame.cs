/*
 * A minigame is started with a coin amount and a bet level, and it ends by raising Finish.
 */
using System;
using UnityEngine;

/// <summary>
/// Minigame interface.
/// </summary>
public interface IMinigame 
{
    event EventHandler<MiniGameFinishEventArgs> Finish;
    void StartGame(long coins, int betlevel);
}

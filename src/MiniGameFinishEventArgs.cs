/*
 * Carries the coin count that a finished minigame reports to its Finish listeners.
 */
using System;

public class MiniGameFinishEventArgs : EventArgs
{
    public long Coins { get; set; }
}

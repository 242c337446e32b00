using UnityEngine;

/// <summary>
/// What the coins and prizes pushed into the forward collector scored; paid out at the game's end.
/// </summary>
public class ScoreCounter : Singleton<ScoreCounter>
{
    [HideInInspector]
    public long Score;
}

using UnityEngine;

/// <summary>
/// The coin pusher's settings.
/// </summary>
public class Preference : Singleton<Preference>
{
    #region Sound
    // delay of the score sound after a coin or prize falls into a collector
    public float DelayScore = 0.5f;
    #endregion
}

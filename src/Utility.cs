using DarkTonic.MasterAudio;
using UnityEngine;

/// <summary>
/// Coin pusher helpers.
/// </summary>
public class Utility
{
    // squared speed under which a hit is not heard
    private static float MIN_SQR_VELOCITY = 0.1f;

    // squared speed from which a hit is heard at full volume
    private static float MAX_SQR_VELOCITY = 25f;

    /// <summary>
    /// Plays the sound of a coin hitting the board or the edge, the louder the faster it hit.
    /// </summary>
    public static void PlaySoundHit(float sqrVelocity)
    {
        if (sqrVelocity < MIN_SQR_VELOCITY)
        {
            return;
        }
        float volume = Mathf.Clamp01(sqrVelocity / MAX_SQR_VELOCITY);
        MasterAudio.PlaySoundAndForget(ConstCoinPusher.SOUND_COIN_DROP, volume);
    }
}

using UnityEngine;
using DarkTonic.MasterAudio;

/// <summary>
/// Pusher top surface. Behaviour of surface where the pusher is.
/// </summary>
public class PusherTopSurface : MonoBehaviour
{
    // coin in pusher zone
    private bool IsExistCoin = false;
    
    // sound playing
    private bool IsPlaying = false;

    // is coin
    void OnTriggerStay(Collider other)
    {
        if (other.gameObject.layer == ConstCoinPusher.LAYER_COIN)
        {
            IsExistCoin = true;
        }
    }
    
    // is coin
    void OnTriggerExit(Collider other)
    {
        if (other.gameObject.layer == ConstCoinPusher.LAYER_COIN)
        {
            IsExistCoin = false;
        }
    }
    
    // play or stop
    void Update()
    {        
        if (IsExistCoin && !IsPlaying)
        {
            AudioManager.PlaySound(ConstCoinPusher.SOUND_COIN_MOVE);
            IsPlaying = true;
        }    
        if (!IsExistCoin && IsPlaying)
        {            
            MasterAudio.StopAllOfSound(ConstCoinPusher.SOUND_COIN_MOVE);
            IsPlaying = false;
        }
    }
}

/*
 * Drives the coin-move sound for coins on an edge. Trigger callbacks keep a list of the coin
 * rigidbodies inside the zone. Collision callbacks set a presence flag and play a hit sound on
 * each impact. Each frame, Update takes the highest squared speed in the list. It starts the sound
 * when a coin is present and moving fast enough, and stops it once the coins slow down or leave.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Edge surface. Behaviour for sound of coin movement on edge.
/// </summary>
public class EdgeSurface : MonoBehaviour
{
    // is exist coin
    private bool IsExistCoin = false;

    // sound playing
    private bool IsPlaying = false;

    // coin list with high velocity
    private List<Rigidbody> rigidbodyList = new List<Rigidbody>(50);

    void OnCollisionEnter(Collision other)
    {
        if (other.gameObject.layer == ConstCoinPusher.LAYER_COIN)
        {
            // Passes the squared impact speed to the shared hit-sound helper.
            Utility.PlaySoundHit(other.relativeVelocity.sqrMagnitude);
        }
    }

    void OnTriggerStay(Collider other)
    {
        if (other.gameObject.layer == ConstCoinPusher.LAYER_COIN)
        {
            IsExistCoin = true;
            Rigidbody coinRigidbody = other.GetComponent<Rigidbody>();
            // OnTriggerStay fires every physics step, so the contains check keeps each rigidbody
            // in the list only once.
            if (!rigidbodyList.Contains(coinRigidbody))
            {
                rigidbodyList.Add(coinRigidbody);
            }
        }
    }

    void OnTriggerExit(Collider other)
    {
        if (other.gameObject.layer == ConstCoinPusher.LAYER_COIN)
        {
            rigidbodyList.Remove(other.GetComponent<Rigidbody>());
            // The presence flag is cleared only when the last tracked coin has left the trigger.
            if (rigidbodyList.Count == 0)
            {
                IsExistCoin = false;
            }
        }
    }
    
    void OnCollisionStay(Collision other)
    {
        if (other.gameObject.layer == ConstCoinPusher.LAYER_COIN)
        {
            IsExistCoin = true;
        }
    }
    
    void OnCollisionExit(Collision other)
    {
        if (other.gameObject.layer == ConstCoinPusher.LAYER_COIN)
        {
            IsExistCoin = false;
        }
    }

    // Gets the highest squared speed of coins on the edge.
    float GetMaxSpeed()
    {
        // Returns 0 for an empty list, which Update treats as no movement.
        float max = 0f;
        for (int i=0; i < rigidbodyList.Count; ++i)
        {
            float speed = rigidbodyList[i].velocity.sqrMagnitude;
            if (speed > max)
            {
                max = speed;
            }
        }
        return max;
    }
    
    // Update play or stop sound
    void Update()
    {
        float speed = GetMaxSpeed();
        // 0.3 is compared with a squared speed, so the cutoff is about 0.55 units per second.
        if (speed < 0.3f)
        {
            if (IsPlaying)
            {
                StopPlaySoundMove();                
            }
        }
        else
        {
            if (IsExistCoin && !IsPlaying)
            {
                AudioManager.PlaySound(ConstCoinPusher.SOUND_COIN_MOVE);
                IsPlaying = true;
            }    
            if (!IsExistCoin && IsPlaying)
            {
                StopPlaySoundMove();
            }
        }
    }    
    
    // Stop sound of coins movement
    void StopPlaySoundMove ()
    { 
        DarkTonic.MasterAudio.MasterAudio.StopAllOfSound(ConstCoinPusher.SOUND_COIN_MOVE);
        IsPlaying = false;
    }
}

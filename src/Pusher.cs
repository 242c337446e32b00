using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Pusher.
/// </summary>
public class Pusher : Singleton<Pusher>
{
    // animation
    public Animation anim;
    
    // touched game object list
    public List<GameObject> TouchedList = new List<GameObject>(100);
    
    // coin list in pusher zone
    public static bool IsExistCoin = false;

    void Awake()
    {
        Messenger.AddListener(EventsCoinPusher.GAME_OVER, GameOver);
        Messenger.AddListener(EventsCoinPusher.GAME_CONTINUE, GameContinue);        
    }
    
    void OnDestroy()
    {
        Messenger.RemoveListener(EventsCoinPusher.GAME_OVER, GameOver);
        Messenger.RemoveListener(EventsCoinPusher.GAME_CONTINUE, GameContinue);
    }
    
    void GameOver()
    {
        anim.Stop();
    }
    
    void GameContinue()
    {
        anim.Play();
    }

    // Watch if coin moved by pusher, after pusher "hit" the coin add it in to list of touched coin.
    void OnCollisionStay(Collision other)
    {
        if (other.gameObject.layer == ConstCoinPusher.LAYER_COIN)
        {
            if (!TouchedList.Contains(other.gameObject))
            {
                TouchedList.Add(other.gameObject);
            }
            IsExistCoin = true;
        }    
    }

    // remove the touched coin from list
    void OnCollisionExit(Collision other)
    {
        if (other.gameObject.layer == ConstCoinPusher.LAYER_COIN)
        {
            IsExistCoin = false;
            if (TouchedList.Contains(other.gameObject))
            {
                TouchedList.Remove(other.gameObject);
            }
        }
    }
}

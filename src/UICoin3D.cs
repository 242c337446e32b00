/*
 * Pauses the coin's rotation tween on game over and resumes it on game continue. It subscribes to
 * both events in Awake and unsubscribes in OnDestroy.
 */
using UnityEngine;

/// <summary>
/// Coin in main menu.
/// </summary>
public class UICoin3D : MonoBehaviour 
{
    // rotation
    public TweenRotation tweenRotation;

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
        tweenRotation.enabled = false;
    }
    
    void GameContinue()
    {
        tweenRotation.enabled = true;
    }
}

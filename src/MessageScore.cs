/*
 * Animates a pooled score message. On spawn it tweens upward with ease-out. OnComplete_MoveUp then
 * starts a slower linear rise together with a delayed fade, and OnComplete_AlphaOut returns the
 * message to the UI pool. OnDespawned resets both tweens and the label alpha, so the next spawn
 * starts from fresh values.
 */
using UnityEngine;
using PathologicalGames;

public class MessageScore : MonoBehaviour
{
    public UILabel Message;
    private Transform transformCached;
    public TweenPosition tweenPosition;
    public TweenAlpha tweenAlpha;
    
    void Awake()
    {
        transformCached = transform;
    }
    
    void OnSpawned()
    {
        Vector3 localPosition = transformCached.localPosition;
        
        tweenPosition.enabled = true;
        tweenPosition.from = localPosition;

        // For example, a message spawned at y=0 rises to a random height between 800 and 1100.
        localPosition.y += Random.Range (800f, 1100f);
        tweenPosition.to = localPosition;
        tweenPosition.method = UITweener.Method.EaseOut;
        tweenPosition.tweenFactor = 0f;
        tweenPosition.PlayForward();
    }

    // callback from tween position
    public void OnComplete_AlphaOut()
    {
        PoolManager.Pools[ConstCoinPusher.UI].Despawn(transformCached);
    }

    // improve position for the next animation
    public void OnComplete_MoveUp()
    {
        tweenAlpha.delay = 0.5f;
        tweenAlpha.tweenFactor = 0f;
        tweenAlpha.enabled = true;
            
        // The second rise starts where the first one ended: from 900, say, it climbs to a value
        // between 1700 and 2000 over 5 s.
        tweenPosition.from = tweenPosition.to;
        Vector3 newPos = tweenPosition.from;
        newPos.y += Random.Range(800f, 1100f);
        tweenPosition.to = newPos;
        tweenPosition.tweenFactor = 0f;
        tweenPosition.enabled = true;
        tweenPosition.delay = 0.5f;
        tweenPosition.method = UITweener.Method.Linear;
        tweenPosition.duration = 5f;
        tweenPosition.PlayForward();
    }
    
    // set default tween parameters
    void OnDespawned()
    {
        tweenAlpha.delay = 0f;
        tweenAlpha.tweenFactor = 0f;
        tweenAlpha.from = 1f;
        tweenAlpha.to = 0f;
        
        tweenPosition.duration = 0.5f;
        tweenPosition.delay= 0f;
        
        tweenAlpha.enabled = false;
        tweenPosition.enabled = false;
        
        Message.color = new Color(Message.color.r, Message.color.g, Message.color.b, 1f);
    }
}

using UnityEngine;

/// <summary>
/// Pointer. Blink when player doesn't do nothing
/// </summary>
public class Pointer : Singleton<Pointer>
{
    // animation for the pointer
    public Animation anim;

    // animation for the pointer's text
    public Animation font;

    // sprite rendered
    public SpriteRenderer spriteRenderer;

    // timer 
    private float time;

    // time delay for initial blink
    private float delay = 10f;
    
    // duration blink time
    private float durationBlink = 5f;
    
    // flag if blink should stop
    private bool stopBlink = false;

    // flag if timer is reset
    private bool wasResetTimer = false;

    // cached GameObject
    private GameObject gameObjectCached;

    void Awake()
    {
        spriteRenderer.enabled = false;    
        font.gameObject.SetActive(false);   
        gameObjectCached = gameObject;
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
        enabled = false;
        spriteRenderer.enabled = false;
        font.gameObject.SetActive(false);
        LeanTween.cancel(gameObjectCached);
        anim.Stop();
        font.Stop();
    }

    void GameContinue()
    {
        enabled = true;
    }
    
    void Update()
    {        
        time += Time.deltaTime;
        if (time >= delay)
        {            
            time = -durationBlink; 
            Blink();
        }
    }
    
    void Blink()
    {
        wasResetTimer = false;       
        spriteRenderer.enabled = true;         
        font.gameObject.SetActive(true);        
        
        anim.Play();
        font.Play();
        
        // enable stop of animation in durationBlink 
        LeanTween.delayedCall(gameObjectCached, durationBlink, StopBlink);
    }
    
    void StopBlink()
    {        
        stopBlink = true;
    }
    
    // Callback of animation
    void OnStopBlink()
    {        
        if (stopBlink || wasResetTimer)
        {
            anim.Stop();
            font.Stop();
            spriteRenderer.enabled = false;
            font.gameObject.SetActive(false);
            stopBlink = false;
            wasResetTimer = false;
        }
    }
    
    public void ResetTimer()
    {        
        time = 0f;
        wasResetTimer = true;
        LeanTween.cancel(gameObjectCached);
    }
}

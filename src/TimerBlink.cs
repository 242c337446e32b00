/*
 * Makes the timer label blink as time runs out. It gives Timer two callbacks: at 10 seconds the
 * colour tween is enabled, and at 5 seconds its duration drops to 0.25 s. GAME_OVER stops the
 * tween and restores the colour and duration. GAME_START registers the callbacks again, because
 * Timer clears them after they fire.
 */
using UnityEngine;

public class TimerBlink : MonoBehaviour
{

    private UILabel label;
    private TweenColor tweenColor;

    private Color initialColor;
    private float initialDuration;

    private void Start()
    {
        label = GetComponent<UILabel>();

        initialColor = label.color;

        tweenColor = GetComponent<TweenColor>();
        // The starting tween speed is saved here so GameOver can undo the 0.25 s speed-up.
        initialDuration = tweenColor.duration;

        InitAction();

        Messenger.AddListener(Events.GAME_OVER, GameOver);
        Messenger.AddListener(Events.GAME_START, GameStart);
    }

    private void InitAction()
    {
        Singleton<Timer>.Instance.OnRemained10Seconds = OnRemained10Seconds;
        Singleton<Timer>.Instance.OnRemained5Seconds = OnRemained5Seconds;
    }

    private void OnDestroy()
    {
        Messenger.RemoveListener(Events.GAME_OVER, GameOver);
        Messenger.RemoveListener(Events.GAME_START, GameStart);
    }

    private void GameOver()
    {
        tweenColor.enabled = false;
        label.color = initialColor;
        tweenColor.duration = initialDuration;
    }

    private void GameStart()
    {
        InitAction();
    }

    private void OnRemained10Seconds()
    {
        tweenColor.enabled = true;
    }

    private void OnRemained5Seconds()
    {
        tweenColor.duration = 0.25f;
    }
}

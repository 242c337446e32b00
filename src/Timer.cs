/*
 * Countdown singleton. GAME_START loads DurationGame, resets the state and enables Update. Each
 * full second of frame time, Update removes one second, clamps it to 0 to 9999 and refreshes the
 * label. Action fires the one-shot 10-second and 5-second callbacks and the time-up sound. After
 * duration reaches zero, a 1.5 s delay passes before OnComplete is called and the component
 * disables itself. A freeze bonus pauses the countdown by disabling the component.
 */
using System;
using UnityEngine;
using DarkTonic.MasterAudio;

public class Timer : Singleton<Timer>
{
    public UILabel Label;

    /// <summary>
    /// Both remaining-time callbacks are cleared after they fire, so they must be assigned again
    /// before each game.
    /// </summary>
    public Action OnComplete;
    public Action OnRemained10Seconds;
    public Action OnRemained5Seconds;

    private float delayBeforeOnComplete;
    private float delayBeforeOnCompleteInitial = 1.5f;

    private float counter = 0;
    private string TIME_TEMPLATE = "{0}:{1:00}";

    public float duration;

    /// <summary>
    /// Setting this also refreshes the label, so added time shows at once.
    /// </summary>
    public float Duration
    {
        get
        {
            return duration;
        }

        set
        {
            duration = value;

            UpdateView();
        }
    }

    #region With AdventCalender
    private void Start()
    {
        Messenger.AddListener(Events.GAME_START, GameStart);

        Messenger<Fruit.FruitType, string>.AddListener(Events.MODE_BONUS_ENTER, ModeBonusEnter);
        Messenger<Fruit.FruitType>.AddListener(Events.MODE_BONUS_EXIT, ModeBonusExit);

        delayBeforeOnComplete = delayBeforeOnCompleteInitial;

        UpdateView();

        // Stays disabled until GAME_START, so nothing counts down before a game begins.
        enabled = false;
    }

    private void OnDestroy()
    {
        Messenger.RemoveListener(Events.GAME_START, GameStart);

        Messenger<Fruit.FruitType, string>.RemoveListener(Events.MODE_BONUS_ENTER, ModeBonusEnter);
        Messenger<Fruit.FruitType>.RemoveListener(Events.MODE_BONUS_EXIT, ModeBonusExit);
    }
    #endregion

    private void GameStart()
    {
        duration = Singleton<Preferences>.Instance.DurationGame;
        UpdateView();

        enabled = true;
        // Re-arms the time-up sound, and resetting counter drops any leftover fraction from the
        // last game.
        ring = false;

        counter = 0;
        delayBeforeOnComplete = delayBeforeOnCompleteInitial;
    }

    private void ModeBonusEnter(Fruit.FruitType fruitType, string label)
    {
        if (fruitType == Fruit.FruitType.FREEZE)
        {
            enabled = false;
        }
    }

    private void ModeBonusExit(Fruit.FruitType fruitType)
    {
        if (fruitType == Fruit.FruitType.FREEZE)
        {
            enabled = true;
        }
    }

    #region Debug
    public float MuchTimeLeft()
    {
        return duration;
    }
    #endregion

    /// <summary>
    /// Only one branch runs per frame. With both callbacks set and 10 s left, the 10-second branch
    /// fires. The 5-second branch fires on a later frame once duration is 5 or less. With
    /// whole-second durations, the last branch fires when duration reaches 0.
    /// </summary>
    private void Action()
    {
        if (duration <= 10 && OnRemained10Seconds != null)
        {
            AudioManager.PlaySound(Const.SOUND_TIME_TICK2);
            OnRemained10Seconds();
            OnRemained10Seconds = null;
        }
        else if (duration <= 5 && OnRemained5Seconds != null)
        {
            MasterAudio.StopAllOfSound(Const.SOUND_TIME_TICK2);
            AudioManager.PlaySound(Const.SOUND_TIME_TICK3);
            OnRemained5Seconds();
            OnRemained5Seconds = null;
        }
        else if (duration < 1 && !ring)
        {
            ring = true;
            MasterAudio.StopAllOfSound(Const.SOUND_TIME_TICK3);
            AudioManager.PlaySound(Const.SOUND_TIME_UP);
        }
    }

    /// <summary>
    /// Makes sure the time-up sound plays only once per game; GameStart resets it.
    /// </summary>
    bool ring;

    private void Update()
    {
        counter += Time.deltaTime;

        if (counter >= 1f)
        {
            duration--;
            duration = Mathf.Clamp(duration, 0, 9999);

            // Subtracting 1 instead of zeroing keeps the leftover fraction. A counter of 1.02
            // becomes 0.02, so time is not lost.
            counter--;

            UpdateView();
        }

        Action();

        if (duration <= 0)
        {
            // The delay counts down only while duration is 0. If OnComplete is null, the component
            // stays enabled and checks again every frame.
            if (delayBeforeOnComplete < 0)
            {
                if (OnComplete != null)
                {
                    OnComplete();
                    enabled = false;
                    MasterAudio.StopAllOfSound(Const.SOUND_TIME_UP);
                }
            }
            else
            {
                delayBeforeOnComplete -= Time.deltaTime;
            }
        }
    }

    private void UpdateView()
    {
        // For 75 s, minutes is 1 and seconds is 15, giving "1:15"; 9 s gives "0:09".
        int minutes = Mathf.FloorToInt(duration / 60f);
        int seconds = Mathf.FloorToInt(duration - minutes * 60);

        Label.text = string.Format(TIME_TEMPLATE, minutes, seconds);
    }
}

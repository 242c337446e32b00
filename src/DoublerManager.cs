/*
 * Runs the timed doubler mode. ActivateMode sets IsDoublerActive, plays the darken-in animation on
 * each listed object, schedules turn-off after DoublerDuration, and broadcasts the bonus enter.
 * Turn-off clears the flag, plays darken-out and broadcasts the bonus exit. If a bomb broadcast
 * arrives while the mode is active, it cancels the scheduled call and turns off without the
 * closing sound.
 */
using UnityEngine;

public class DoublerManager : Singleton<DoublerManager>
{
    public Animation[] objects;

    [HideInInspector]
    public bool IsDoublerActive;

    private GameObject gameObjectCached;
    public BoardDoubler boardDoubler;
    private static string DARKEN_IN = "DarkenIn";
    private static string DARKEN_OUT = "DarkenOut";

    void Start()
    {
        gameObjectCached = gameObject;
        Messenger<Fruit.FruitType, string>.AddListener(Events.MODE_BONUS_ENTER, ModeBonusEnter);
    }

    void OnDestroy()
    {
        Messenger<Fruit.FruitType, string>.RemoveListener(Events.MODE_BONUS_ENTER, ModeBonusEnter);
    }

    void ModeBonusEnter(Fruit.FruitType fruitType, string label)
    {
        // The doubler's own enter broadcast also reaches this handler but is ignored, since only
        // BOMB ends the mode.
        if (fruitType == Fruit.FruitType.BOMB && IsDoublerActive)
        {
            DeactivateMode();
        }
    }

    public void ActivateMode()
    {
        AudioManager.PlaySound(Const.SOUND_DOUBLER_IN);
        IsDoublerActive = true;
        PlayAnimation(DARKEN_IN);
        // The delayed call is bound to this GameObject. That binding is what lets LeanTween.cancel
        // in DeactivateMode remove it.
        LeanTween.delayedCall(gameObjectCached, Singleton<Preferences>.Instance.DoublerDuration, DoublerTurnOff);
        Messenger<Fruit.FruitType, string>.Broadcast(Events.MODE_BONUS_ENTER, Fruit.FruitType.DOUBLER, Const.DOUBLER);
    }

    public void AddScore(int value)
    {
        boardDoubler.AddScore(value);
    }

    void PlayAnimation(string animationName)
    {
        for (int i = 0; i < objects.Length; i++)
        {
            objects[i].Play(animationName);
        }
    }

    public void DeactivateMode()
    {
        // Cancels every LeanTween action bound to this object, not just the turn-off call.
        LeanTween.cancel(gameObjectCached);
        DoublerTurnOffSilent();
    }

    void DoublerTurnOffSilent()
    {
        IsDoublerActive = false;
        PlayAnimation(DARKEN_OUT);
        Messenger<Fruit.FruitType>.Broadcast(Events.MODE_BONUS_EXIT, Fruit.FruitType.DOUBLER);
    }

    /// <summary>
    /// Called by the delayed call when the duration ends. It differs from DeactivateMode only by
    /// playing the closing sound.
    /// </summary>
    void DoublerTurnOff()
    {
        AudioManager.PlaySound(Const.SOUND_DOUBLER_OUT);
        DoublerTurnOffSilent();
    }
}

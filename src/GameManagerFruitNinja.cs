using System.Collections;
using UnityEngine;

/// <summary>
/// The fruit ninja minigame: a round of Preferences.DurationGame on the Timer; when the time is up
/// the game is over and the not-enough-time offer shows (extra time, bought or won, continues the
/// round through GAME_CONTINUE; otherwise the win splash follows); when the win splash hides, the
/// coins won, the score of all the rounds, are reported.
/// </summary>
public class GameManagerFruitNinja : MinigameController
{
    [SerializeField]
    protected AnimatedPopup notEnoughTimePopup;
    [SerializeField]
    protected AnimatedPopup winPopup;

    private void Start()
    {
        Messenger.AddListener(Events.GAME_CONTINUE, GameContinue);
        winPopup.Hided += WinPopup_Hided;
    }

    private void OnDestroy()
    {
        Messenger.RemoveListener(Events.GAME_CONTINUE, GameContinue);
        winPopup.Hided -= WinPopup_Hided;
    }

    public override void StartMiniGameWithoutAds()
    {
        StartCoroutine(StartGame());
    }

    public override void StartMiniGameWithAds()
    {
        StartCoroutine(StartGame());
    }

    private IEnumerator StartGame()
    {
        // One frame, so that the scene's managers have started and listen.
        yield return null;

        AudioManager.PlaySound(Const.SOUND_GAME_START);
        Messenger.Broadcast(Events.GAME_START);
        RunTimer();
    }

    private void RunTimer()
    {
        Timer timer = Singleton<Timer>.Instance;
        timer.enabled = true;
        timer.OnComplete = TimeIsUp;
    }

    private void TimeIsUp()
    {
        AudioManager.PlaySound(Const.SOUND_GAME_OVER);
        Messenger.Broadcast(Events.GAME_OVER);
        notEnoughTimePopup.Show();
    }

    private void GameContinue()
    {
        RunTimer();
    }

    private void WinPopup_Hided()
    {
        long coins = 0;
        foreach (var session in Singleton<ScoreManager>.Instance.GetSessions())
        {
            coins += session.Value;
        }

        OnHided(coins);
    }
}

/*
 * Starts the coin-pusher minigame through the start message's delay coroutine. When the popup
 * hides, it reports the score counter's score through OnHided.
 */
using UnityEngine;

public class CoinPusherController : MinigameController
{
  public MessageStartGame message;
  public PopupWithButton popup;

    private void Start() {
        Messenger.Broadcast(EventsCoinPusher.GAME_OVER);
        popup.Hided += PopupHided;
        StartGame();
    }

    private void OnDestroy() {
        popup.Hided -= PopupHided;
    }

    /// <summary>
    /// Both start variants run the same delayed start.
    /// </summary>
    public override void StartMiniGameWithAds()
    {
        StartGame();
    }

    public override void StartMiniGameWithoutAds()
    {
        StartGame();
    }

    private void StartGame()
    {
        StartCoroutine(message.DelayBeforePlay());
    }

    public void PopupHided()
    {
        OnHided(Singleton<ScoreCounter>.Instance.Score);
    }
}

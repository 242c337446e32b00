/*
 * Shows the gift countdown from the game's Coins in a UILabel, optionally through a format
 * template. Coins is fetched lazily because GameLogic may not exist when the label starts; until
 * it does, Update does nothing.
 */
using UnityEngine;

[RequireComponent(typeof(UILabel))]
public class GiftTimeLabel : MonoBehaviour
{
    [SerializeField] protected string template;

    private Coins coins;

    private Coins Coins
    {
        get
        {
            if (coins == null)
            {
                var gameLogic = GameContext.GameLogic;
                if (gameLogic != null)
                    coins = gameLogic.Coins;
            }
            return coins;
        }
    }

    private bool isGiftCoins;
    private int lastSeconds = -1;
    private UILabel timeLabel;

    protected void Start()
    {
        timeLabel = GetComponent<UILabel>();
    }

    protected void Update()
    {
        if (Coins != null)
        {
            if (!Coins.IsGiftCoins)
            {
                isGiftCoins = false;
                var seconds = Coins.GiftTime;
                // Redraws only when the seconds value changes, and saves Coins whenever that value
                // is a multiple of ten, e.g. at 60, 50 and 40.
                if (lastSeconds != seconds)
                {
                    if (seconds % 10 == 0)
                        Coins.Save();
                    UpdateTimeLabel();
                    lastSeconds = seconds;
                }
            }
            else
            {
                // While gift coins are available the label is drawn once, not every frame; the
                // flag is cleared above so the next availability redraws again.
                if (!isGiftCoins)
                {
                    isGiftCoins = true;
                    UpdateTimeLabel();
                }
            }
        }
    }

    private void UpdateTimeLabel()
    {
        var time = Coins.GiftTimeString;
        // An empty template shows the time as is; otherwise the time fills placeholder {0}.
        timeLabel.text = string.IsNullOrEmpty(template) ? time : string.Format(template, time);
    }
}

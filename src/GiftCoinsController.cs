/*
 * Shows whether gift coins are available and lets the player collect them. Start records the
 * availability flag and snaps the main animation to the matching end pose without sound. Update
 * polls the Coins model and, when the flag changes, plays that animation with its sound. A click
 * on any configured button takes the gift coins, shows the amount in the label and, after
 * animationDelay, starts the coins controller's add-coins animation.
 */
using System.Collections;
using System.Globalization;
using UnityEngine;

public class GiftCoinsController : MonoBehaviour
{
    [SerializeField]
    protected float animationDelay;

    [SerializeField]
    protected UIButton[] buttons;

    [SerializeField]
    protected CoinsController coinsController;

    [SerializeField]
    protected UILabel giftLabel;

    [SerializeField]
    protected Animation mainAnimation;

    private Coins coins;

    private bool isGiftCoins;

    private Coins Coins
    {
        get
        {
            // The model is fetched from GameContext on first use and cached once found; until game
            // logic exists this returns null.
            if (coins == null)
            {
                GameLogicWrapper gameLogic = GameContext.GameLogic;
                if (gameLogic != null)
                {
                    coins = gameLogic.Coins;
                }
            }
            return coins;
        }
    }

    protected void Start()
    {
        // Unlike Update, Start reads Coins without a null check, so game logic must exist by then.
        isGiftCoins = this.Coins.IsGiftCoins;
        SetGiftMode(false);
        foreach (var button in buttons)
        {
            GameObjectUtility.SetEventDelegate(button, OnGiftCoinsButtonClick);
        }
    }

    protected void Update()
    {
        if (Coins != null && this.Coins.IsGiftCoins != isGiftCoins)
        {
            isGiftCoins = this.Coins.IsGiftCoins;
            SetGiftMode(true);
        }
    }

    public void OnGiftCoinsButtonClick()
    {
        // The object is activated first because Unity cannot start a coroutine on an inactive
        // GameObject.
        gameObject.SetActive(true);
        if (this.Coins.IsGiftCoins)
        {
            long freebieCoins = this.Coins.TakeGiftCoins();
            StartCoroutine(ShowAddCoinsAnimation(animationDelay));
            if (giftLabel != null)
            {
                giftLabel.text = freebieCoins.ToString(CultureInfo.InvariantCulture);
            }
        }
    }

    private void SetGiftMode(bool animated)
    {
        // The same name selects both the animation clip and the sound.
        var name = this.Coins.IsGiftCoins ? "Bonus-time-is-over" : "Bonus-collecting";
        if (animated == true)
        {
            mainAnimation.Play(name);
            AudioManager.PlaySound(name);
        }
        else
        {
            var state = mainAnimation[name];
            // Sampling at the clip's length puts the object in its last-frame pose at once,
            // without playing the clip or a sound.
            mainAnimation.gameObject.SampleAnimation(state.clip, state.length);
        }
    }

    private IEnumerator ShowAddCoinsAnimation(float delay)
    {
        yield return new WaitForSeconds(delay);
        coinsController.ShowAddCoinsAnimation(true);
    }
}

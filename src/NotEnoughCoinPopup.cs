using UnityEngine;
using System.Collections;

/// <summary>
/// Not enough coin popup.
/// This popup show at the end of game. Describe selecting for player.
/// </summary>
public class NotEnoughCoinPopup : MonoBehaviour
{
    // popup for buy coin
    public GameObject BuyCoinsPopup;

    // would show the popup if the fb account has no score
    public PopupWithButton PopupWindow;

    // animation
    private Animation anim;

    protected void Awake()
    {
        anim = GetComponent<Animation>();
    }

    protected void OnEnable()
    {
        if (BaseGenericSingleton<ApplicationManager>.Instance.CurrentMode == ApplicationManager.Mode.prch)
        {
            AudioManager.PlaySound(ConstCoinPusher.SOUND_NOT_ENOUGH_COIN);
            anim.Play("NotEnoughCoinsPopup-Show");
        }
        else
        {
            ShowGameOverDialog();
            gameObject.SetActive(false);
        }
    }

    protected void OnDestroy()
    {
        BaseGenericSingleton<FacebookManager>.Instance.RequestFinished -= Facebook_RequestFinished;
    }

    /// <summary>
    /// Handles button click.
    /// </summary>
    public void OnClickGetCoins()
    {
        AudioManager.PlaySound(ConstCoinPusher.SOUND_CLICK_BUTTON);
        StartCoroutine(BuyCoins());
    }

    /// <summary>
    /// Handles button click.
    /// </summary>
    public void OnClickNoThanks()
    {
        AudioManager.PlaySound(ConstCoinPusher.SOUND_CLICK_BUTTON);
        StartCoroutine(GameOver());
    }

    // fb request for free coins
    void Facebook_RequestFinished (long prize)
    {
        BaseGenericSingleton<FacebookManager>.Instance.RequestFinished -= Facebook_RequestFinished;
        if (prize > 0)
        {
            Singleton<CoinManager>.Instance.Increase((int)prize);
            Messenger.Broadcast(EventsCoinPusher.GAME_CONTINUE);
            AudioManager.PlaySound(ConstCoinPusher.SOUND_PURCHASED);
        }
        else
        {
            ShowGameOverDialog();
        }
    }

    /// <summary>
    /// Buy coins.
    /// </summary>
    /// <returns>The coins.</returns>
    IEnumerator BuyCoins()
    {
        // play hide popup animation
        yield return StartCoroutine(PlayHideAnimation());

        ShowBuyCoinsPopup();

        gameObject.SetActive(false);
    }

    /// <summary>
    /// Play hide animation.
    /// </summary>
    /// <returns>The hide animation.</returns>
    IEnumerator PlayHideAnimation()
    {
        anim.Play(ConstCoinPusher.ANIM_NECP_HIDE);
       
        // wait for popup's animation completed
        float time = anim[ConstCoinPusher.ANIM_NECP_HIDE].length;
        yield return new WaitForSeconds(time);
    }

    /// <summary>
    /// Shows the buy coins popup.
    /// </summary>
    private void ShowBuyCoinsPopup()
    {
        this.BuyCoinsPopup.SetActive(true);
        AudioManager.PlaySound(ConstCoinPusher.SOUND_BUY_COINS_POPUP);
    }

    /// <summary>
    /// Shows the game over dialog.
    /// </summary>
    private void ShowGameOverDialog()
    {
        PopupWindow.Show(Singleton<ScoreCounter>.Instance.Score);
        AudioManager.PlaySound(ConstCoinPusher.SOUND_SCORE);
        BaseGenericSingleton<AudioManager>.Instance.StopAllPlaylist();
    }

    /// <summary>
    /// Game over.
    /// </summary>
    /// <returns>The over.</returns>
    IEnumerator GameOver()
    {
        // play hide animation
        yield return StartCoroutine(PlayHideAnimation());

        FacebookManager facebookManager = BaseGenericSingleton<FacebookManager>.Instance;
        if (facebookManager.supportFacebook)
        {
            facebookManager.RequestFinished += Facebook_RequestFinished;
            facebookManager.Invite(20, 5, Location.dozer, "DOZER COINS");
        }
        else
        {
            ShowGameOverDialog();
        }
        gameObject.SetActive(false);
    }
}

using System.Collections;
using UnityEngine;

/// <summary>
/// Ad of the game SlibBridge promotes: its name and picture (the splash for the full-screen ad, the
/// icon for the bet-section one, as the scene sets), an install button that launches it and a close
/// button. The Animation sits on the view, which is inactive while the ad is not shown.
/// </summary>
public class AdPopup : MonoBehaviour
{
    public enum AdShowingMode
    {
        Purchase,
        Exit,
        Bet,
        Lobby
    }

    private const string SoundShow = "PopupShowing";

    [SerializeField]
    protected Animation animationComponent;
    [SerializeField]
    protected UIButton closeButton;
    [SerializeField]
    protected UILabel gameName;
    [SerializeField]
    protected UITexture gameTexture;
    [SerializeField]
    protected string hideAnimationName = "Hide";
    [SerializeField]
    protected UIButton installButton;
    [SerializeField]
    protected string showAnimationName = "Show";
    [SerializeField]
    protected bool withSplash;

    private AdShowingMode mode;

    public bool IsShowing { get; private set; }

    protected void Start()
    {
        GameObjectUtility.SetEventDelegate(closeButton, CloseButtonClick);
        GameObjectUtility.SetEventDelegate(installButton, InstallButtonClick);
    }

    public bool IsSyncDataReady()
    {
        return BaseGenericSingleton<SlibBridge>.Instance.IsSyncDataReady(!withSplash, withSplash);
    }

    /// <summary>
    /// Shows the ad if the promoted game's data is ready and no ad is on screen.
    /// </summary>
    /// <param name="animated">Play the show clip; otherwise the ad appears at once.</param>
    /// <param name="showingMode">Where the ad is shown, for the events.</param>
    /// <param name="playSound">Play the popup sound.</param>
    public void Show(bool animated, AdShowingMode showingMode, bool playSound)
    {
        if (IsShowing || !IsSyncDataReady())
            return;

        IsShowing = true;
        mode = showingMode;

        SyncGameInfo info = BaseGenericSingleton<SlibBridge>.Instance.LastSyncInfo;
        gameName.text = info.name;
        gameTexture.mainTexture = withSplash ? info.splashTexture : info.texture;

        animationComponent.gameObject.SetActive(true);
        if (animated)
        {
            animationComponent.Play(showAnimationName);
        }

        if (playSound)
        {
            AudioManager.PlaySound(SoundShow);
        }

        SendEvent("Show");
    }

    private void CloseButtonClick()
    {
        SendEvent("Cancel");
        Hide();
    }

    private void Hide()
    {
        StartCoroutine(HideCoroutine());
    }

    private IEnumerator HideCoroutine()
    {
        animationComponent.Play(hideAnimationName);
        yield return new WaitForSeconds(animationComponent[hideAnimationName].length);
        animationComponent.gameObject.SetActive(false);
        IsShowing = false;
    }

    private void InstallButtonClick()
    {
        SendEvent("Click");
        BaseGenericSingleton<SlibBridge>.Instance.LaunchSync(true);
        Hide();
    }

    private void SendEvent(string action)
    {
        int turn = GameContext.GameLogic.Turn;
        SlibBridge.SendEvent(string.Format("{0}_Ad_{1}_{2}", mode, action, turn));
    }
}

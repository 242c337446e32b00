/*
 * Showing activates the popup, fills name and icon from SlibBridge's last sync info, plays a sound
 * and the open clip. Hiding plays the close clip only when the inner animated object is active,
 * then deactivates the popup and raises Hided. The install button raises InstallButtonClick, asks
 * the bridge to launch the sync, and then hides as the close button does.
 */
using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Cross-promotion popup: offers the game SlibBridge promotes (its name and icon from the last sync
/// info) with an install and a close button. The popup's object is inactive until shown.
/// </summary>
public class BonusGamePopup : MonoBehaviour
{
    private const string ClipClose = "Close";
    private const string ClipOpen = "Open";
    private const string SoundShow = "win-med_4";

    [SerializeField]
    protected UIButton closeButton;
    [SerializeField]
    protected UITexture gameIcon;
    [SerializeField]
    protected UILabel gameName;
    [SerializeField]
    protected UIButton installButton;
    [SerializeField]
    protected Animation tryNewSlot;

    public event Action Hided;

    public event Action InstallButtonClick;

    protected virtual void Start()
    {
        GameObjectUtility.SetEventDelegate(closeButton, OnCloseButtonClick);
        GameObjectUtility.SetEventDelegate(installButton, OnInstallButtonClick);
    }

    public virtual void Show()
    {
        gameObject.SetActive(true);
        SetSyncInfo();
        AudioManager.PlaySound(SoundShow);
        StartCoroutine(AnimateAndShow(tryNewSlot, ClipOpen));
    }

    public void Hide()
    {
        StartCoroutine(HideCoroutine());
    }

    protected IEnumerator AnimateAndHide(Animation animationComponent, string clip)
    {
        animationComponent.Play(clip);
        // The object is deactivated only after waiting the clip's full length, so the close
        // animation stays visible.
        yield return new WaitForSeconds(animationComponent[clip].length);
        animationComponent.gameObject.SetActive(false);
    }

    protected IEnumerator AnimateAndShow(Animation animationComponent, string clip)
    {
        animationComponent.gameObject.SetActive(true);
        animationComponent.Play(clip);
        yield return new WaitForSeconds(animationComponent[clip].length);
    }

    protected virtual void OnCloseButtonClick()
    {
        Hide();
    }

    protected virtual void OnInstallButtonClick()
    {
        Action handler = InstallButtonClick;
        if (handler != null) handler();

        BaseGenericSingleton<SlibBridge>.Instance.LaunchSync(true);
        Hide();
    }

    protected void SetSyncInfo()
    {
        SyncGameInfo info = BaseGenericSingleton<SlibBridge>.Instance.LastSyncInfo;
        // Without sync info, the name and icon keep whatever they showed before.
        if (info != null)
        {
            gameName.text = info.name;
            gameIcon.mainTexture = info.texture;
        }
    }

    private IEnumerator HideCoroutine()
    {
        if (tryNewSlot.gameObject.activeSelf)
        {
            // Yielding on the nested coroutine keeps the popup active until the close clip ends;
            // when tryNewSlot is inactive, the popup closes at once.
            yield return StartCoroutine(AnimateAndHide(tryNewSlot, ClipClose));
        }

        gameObject.SetActive(false);

        Action handler = Hided;
        if (handler != null) handler();
    }
}

/*
 * Runs the pause menu. Show sets Time.timeScale to 0 and opens the front page with the lobby or
 * game buttons, and Hide sets it back to 1. The support, rules and paytable pages open with a
 * flip: the rotation object turns edge-on at 90 degrees, the front is swapped for the chosen page,
 * and the turn continues to 180. The tweens ignore the time scale, so they run while the game is
 * paused. Handlers are bound once in Start, and the toggles are resynced from AudioManager on
 * every Show.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// The "advanced" menu popup that has tween animations and toggle buttons.
/// </summary>
public class MenuPopup : MonoBehaviour 
{
    #region SerializeFields

    [SerializeField]
    protected UIButton[] aboutButton;
    [SerializeField]
    protected UIButton[] exitButton;
    [SerializeField]
    protected GameObject front;
    [SerializeField]
    protected GameObject gameMenu;
    [SerializeField]
    protected GameObject gameRules;
    [SerializeField]
    protected UIButton gameRulesButton;
    [SerializeField]
    protected UIButton lobbyButton;
    [SerializeField]
    protected GameObject lobbyMenu;
    [SerializeField]
    protected UIToggle[] musicToogle;
    [SerializeField]
    protected UIButton payTableButton;
    [SerializeField]
    protected GameObject paytable;
    [SerializeField]
    protected GameObject rotationObject;
    [SerializeField]
    protected UIToggle[] soundToogle;
    [SerializeField]
    protected SupportMenuController support;
    [SerializeField]
    protected GameObject view;
    [SerializeField]
    protected UIScrollBar paytableScrollBar;
    [SerializeField]
    protected UIScrollBar gameRulesScrollBar;

    #endregion


    /// <summary>
    /// The page shown on the back by the last flip; Show hides it again.
    /// </summary>
    private GameObject back;
    private Transform cachedTransform;
    /// <summary>
    /// True while the front page faces the player. TweenEnd acts only while it is true.
    /// </summary>
    private bool isFront;
    /// <summary>
    /// A single delegate instance is kept so that the Contains check in Rotate can recognise it and
    /// avoid adding it twice.
    /// </summary>
    private EventDelegate tweenEnd;

    #region Custom properties
    
    /// <summary>
    /// Cached transform of the rotation object.
    /// </summary>
    public Transform CachedTransform
    {
        get
        {
            if (cachedTransform == null)
            {
                cachedTransform = rotationObject.transform;
            }

            return cachedTransform;
        }
    }

    #endregion


    protected void Awake()
    {
        isFront = true;
        tweenEnd = new EventDelegate(TweenEnd);
    }

    protected void Start()
    {
        InitializeHandlers();
    }


    #region Public Methods

    /// <summary>
    /// Extra button that handles toogle changes.
    /// </summary>
    /// <param name="toogle">A toogle that should be accessed from angular brackets.</param>
    public void MusicToogleActive(UIToggle toogle)
    {
        BaseGenericSingleton<AudioManager>.Instance.Music = toogle.value;
    }

    /// <summary>
    /// Resume button click.
    /// </summary>
    public void ResumeButtonClick()
    {
        Hide();
    }

    /// <summary>
    /// Show the menu. Is default shown method.
    /// </summary>
    public void Show()
    {
        Time.timeScale = 0f;

        isFront = true;
        // Resets the flip so the front faces forward, even if the menu was last closed from a back
        // page.
        CachedTransform.localRotation = Quaternion.identity;
        InitializeSoundToogles();
        front.SetActive(true);

        if (back != null)
        {
            back.SetActive(false);
        }

        view.SetActive(true);

        var isLobby = BaseGenericSingleton<ScenesManager>.Instance.IsLobby;
        lobbyMenu.SetActive(isLobby);
        gameMenu.SetActive(!isLobby);
    }

    /// <summary>
    /// Extra button that handles toogle changes.
    /// </summary>
    /// <param name="toggle">A toogle that should be accessed from angular brackets.</param>
    public void SoundToogleActive(UIToggle toggle)
    {
        BaseGenericSingleton<AudioManager>.Instance.Sound = toggle.value;
    }

    #endregion


    #region Event handlers

    private void Support_Hided()
    {
        Hide();
    }

    /// <summary>
    /// NGUI sends OnClick when this object's own collider is clicked, which closes the menu the
    /// same way Resume does.
    /// </summary>
    protected void OnClick()
    {
        Hide();
    }
    
    #endregion



    #region Private Methods

    protected void Rotate(GameObject backObject)
    {
        back = backObject;
        // First half of the flip: a half-second turn to 90 degrees, where the menu is edge-on and
        // the page swap is not seen.
        var tween = TweenRotation.Begin(rotationObject, 0.5f, Quaternion.Euler(0f, 90f, 0f));
        // Needed because Show has set Time.timeScale to 0, and a scaled tween would not advance.
        tween.ignoreTimeScale = true;

        if (!tween.onFinished.Contains(tweenEnd))
        {
            tween.onFinished.Add(tweenEnd);
        }
    }

    private void AboutButtonClick()
    {
        support.Show();
        Rotate(support.gameObject);
    }

    private void ExitButtonClick()
    {
        Hide();
        BaseGenericSingleton<ScenesManager>.Instance.QuitApplication();
    }

    private void GameRulesButtonClick()
    {
        Rotate(gameRules);
    }

    private void Hide()
    {
        Time.timeScale = 1f;
        view.SetActive(false);
        AudioManager.PlaySound("PopupHiding");
    }

    private void InitializeHandlers()
    {
        // Submitting the support form raises Hided, which closes the whole menu.
        support.Hided += Support_Hided;

        GameObjectUtility.SetEventDelegate(lobbyButton, LobbyButtonClick);

        foreach (var button in aboutButton)
        {
            GameObjectUtility.SetEventDelegate(button, AboutButtonClick);
        }

        foreach (var button in exitButton)
        {
            GameObjectUtility.SetEventDelegate(button, ExitButtonClick);
        }
        
        GameObjectUtility.SetEventDelegate(gameRulesButton, GameRulesButtonClick);
        GameObjectUtility.SetEventDelegate(payTableButton, PayTableButtonClick);

        foreach (var toggle in musicToogle)
        {
            // Copying the loop variable gives each lambda its own toggle, whatever the foreach
            // capture rules of the language version.
            var currentToggle = toggle;
            GameObjectUtility.SetEventDelegate(toggle, () => MusicToogleActive(currentToggle));
        }

        foreach (var toggle in soundToogle)
        {
            var currentToggle = toggle;
            GameObjectUtility.SetEventDelegate(toggle, () => SoundToogleActive(currentToggle));
        }
    }
    
    private void InitializeSoundToogles()
    {
        var music = BaseGenericSingleton<AudioManager>.Instance.Music;

        foreach (var toggle in musicToogle)
        {
            // Both startsActive and value are set from AudioManager, so the toggles show the
            // stored music and sound settings each time the menu opens.
            toggle.startsActive = music;
            toggle.value = music;
        }

        var sound = BaseGenericSingleton<AudioManager>.Instance.Sound;

        foreach (var toggle in soundToogle)
        {
            toggle.startsActive = sound;
            toggle.value = sound;
        }
    }

    private void LobbyButtonClick()
    {
        Hide();
        var scenesManager = BaseGenericSingleton<ScenesManager>.Instance;
        // Hide runs first, so the lobby loads with the time scale back at 1.
        scenesManager.LoadLobby(true, false);
    }

    private void PayTableButtonClick()
    {
        Rotate(paytable);
    }

    private IEnumerator UpdateScrollBars()
    {
        yield return null; // wait for popup.

        // Both bars go back to 0, so a page opens at that position rather than where it was last
        // scrolled.
        paytableScrollBar.value = 0;
        gameRulesScrollBar.value = 0;
    }

    private void TweenEnd()
    {
        if (isFront)
        {
            isFront = false;
            front.SetActive(false);

            back.SetActive(true);
            // The back page becomes active before the coroutine starts, so its scroll bar can be
            // reset.
            StartCoroutine(UpdateScrollBars());

            // Second half of the flip, from 90 to 180 degrees. isFront is now false, so if
            // TweenEnd runs again when this tween finishes, it does nothing.
            var tween = TweenRotation.Begin(rotationObject, 0.5f, Quaternion.Euler(0f, 180f, 0f));
            tween.ignoreTimeScale = true;
        }
    }

    #endregion
}

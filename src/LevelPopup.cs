/*
 * Runs the level-up popup as a sequence of sub-views inside one animated window. Show reads the
 * bonus list from Diamonds, calls TakeBonus, opens the level-unlocked view and looks up a game
 * unlocked at the new level, loading its splash bundle. Each ButtonOnClick flips to the next bonus
 * view, then to the unlocked-game view, or hides if there is no game. currentAnimation records the
 * visible sub-view, and ChangeView swaps it through "Close" and "Open" clips. Hide plays "Hide",
 * fades the sound, destroys the splash, unloads the bundle and raises Hided.
 */
using DarkTonic.MasterAudio;
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using GameLogic;
using HybridLobby;
using Slots.GameFlow;

public class LevelPopup : MonoBehaviour
{
    [SerializeField]
    protected CoinsReward coinsReward;
    [SerializeField]
    protected LevelUnlocked levelUnlocked;
    [SerializeField]
    protected Animation mainAnimation;
    [SerializeField]
    protected MaxBetIncreased maxBetIncreased;
    [SerializeField]
    protected NewGameUnlocked newGameUnlocked;
    [SerializeField]
    protected NewGameUnlockedHybrid newGameUnlockedHybrid;
    [SerializeField]
    protected string rotationSoundKey;
    [SerializeField]
    protected SameBetMoreDiamonds sameBetMoreDiamonds;
    [SerializeField]
    protected SecretLevel secretLevel;
    [SerializeField]
    protected string soundKey;

    private AssetsBundlesManager assetsBundlesManager;
    /// <summary>
    /// Bonuses for the level just reached, captured by Show.
    /// </summary>
    private List<GameBonusRecord> bonus;
    /// <summary>
    /// Splash instance added under a view's splashParent; Hide destroys it.
    /// </summary>
    private GameObject childSplash;
    /// <summary>
    /// The sub-view currently on screen; ChangeView closes this one before opening the next.
    /// </summary>
    private Animation currentAnimation;
    /// <summary>
    /// Index of the next bonus ButtonOnClick will show; Show resets it to 0.
    /// </summary>
    private int currentBonusIndex;
    private Diamonds diamondsLogic;
    private Game game;
    /// <summary>
    /// Name of the splash bundle loaded for the game; null means Hide has nothing to unload.
    /// </summary>
    private string gameBundle;
    private Slots.GameFlow.GameFlow gameFlow;

    public event Action CoinsChanged;

    public event Action Hided;

    protected void Awake()
    {
        assetsBundlesManager = ResourcesManager.Instance.assetsBundlesManager;
        gameFlow = GameContext.GameFlow;
    }

    protected void Start()
    {
        EventDelegate.Set(newGameUnlocked.playNowButton.onClick, PlayNow);
        EventDelegate.Set(newGameUnlocked.laterButton.onClick, Later);
        EventDelegate.Set(newGameUnlockedHybrid.getButton.onClick, NewGameUnlockedHybrid_ButtonClick);
        EventDelegate.Set(secretLevel.getButton.onClick, SecretLevel_ButtonClick);
    }

    public void ButtonOnClick()
    {
        // With two bonuses and a found game, click 1 shows bonus 0, click 2 shows bonus 1, and
        // click 3 and later show the game view. From then on the game view's own buttons hide the
        // popup. With no game, the click after the last bonus hides.
        if (bonus.Count > currentBonusIndex)
        {
            GameBonusRecord currentBonus = bonus[currentBonusIndex];
            ShowBonus(currentBonus);
            ++currentBonusIndex;
        }
        else if (game != null)
        {
            ShowGamePopup();
        }
        else
        {
            StartCoroutine(Hide());
        }
    }

    public void Show(Diamonds diamonds)
    {
        diamondsLogic = diamonds;
        currentBonusIndex = 0;
        // The bonus list is read before TakeBonus is called on the same Diamonds object.
        bonus = diamonds.NextLevelBonus;
        diamonds.TakeBonus();
        // Resets the sub-views before activation so the level-unlocked view is the one visible
        // when "Show" plays.
        InitializeLevelAnimation();
        levelUnlocked.levelLabel.text = diamonds.CurrentLevel.ToString(CultureInfo.InvariantCulture);

        gameObject.SetActive(true);
        mainAnimation.Play("Show");
        AudioManager.PlaySound(soundKey);
        InitializeGame();
    }

    protected IEnumerator ChangeView(Animation oldView, Animation newView)
    {
        AudioManager.PlaySound(rotationSoundKey);
        // The old view must have a "Close" clip and the new one an "Open" clip. The swap waits for
        // the full Close length before switching which object is active.
        float length = oldView.GetClip("Close").length;
        oldView.Play("Close");
        yield return new WaitForSeconds(length);
        currentAnimation = newView;
        oldView.gameObject.SetActive(false);
        newView.gameObject.SetActive(true);
        newView.Play("Open");
    }

    private void ChangePopup(Animation newView)
    {
        // Stops a swap still in progress so two swaps never run together. This also stops any
        // other coroutine on this component, which is why callers start the splash coroutine after
        // this call.
        StopAllCoroutines();
        StartCoroutine(ChangeView(currentAnimation, newView));
    }

    private GameObject GetDefaultSplash()
    {
        return (GameObject) ResourcesManager.Instance.Load("DefaultSplash");
    }

    private Game GetGameWithLevel()
    {
        // Takes the first game at the current level, or null when none exists.
        List<Game> games = gameFlow.GetGamesWithLevel(diamondsLogic.CurrentLevel);
        if (games.Count > 0)
        {
            return games[0];
        }
        return null;
    }

    private IEnumerator Hide()
    {
        // The "Hide" clip length sets both the sound fade time and the wait before deactivation.
        float length = mainAnimation.GetClip("Hide").length;
        mainAnimation.Play("Hide");

        MasterAudio.FadeOutAllOfSound(soundKey,length);
        yield return new WaitForSeconds(length);
        gameObject.SetActive(false);

        if (childSplash != null)
        {
            Destroy(childSplash);
            childSplash = null;
        }
        if (gameBundle != null)
        {
            assetsBundlesManager.UnloadBundle(gameBundle);
        }
        OnHided();
    }

    private void InitializeGame()
    {
        game = GetGameWithLevel();
        if (game != null)
        {
            // For a Secret portal, the game flow is refreshed and the game fetched again, so game
            // refers to the refreshed entry. That entry's image bundle is loaded when it names
            // one.
            if (game.PortalType == PortalType.Secret)
            {
                GameFlowManager.Instance.UpdateGameFlow();
                game = GetGameWithLevel();
                if (!string.IsNullOrEmpty(game.ImageAsetBundle))
                {
                    assetsBundlesManager.LoadAssetBundle(game.ImageAsetBundle);
                }
            }
            LoadGameSplashBundle(game);
        }
    }

    private void InitializeLevelAnimation()
    {
        // Deactivates whatever sub-view a previous level-up left visible.
        if (currentAnimation != null)
        {
            currentAnimation.gameObject.SetActive(false);
        }

        Animation newAnimation = levelUnlocked.animation;
        newAnimation.gameObject.SetActive(true);
        // Resets the view's rotation to identity before showing it.
        newAnimation.transform.rotation = Quaternion.identity;
        currentAnimation = newAnimation;
    }

    private void Later()
    {
        StartCoroutine(Hide());
    }

    private void LoadGameSplashBundle(Game currentGame)
    {
        // Loads the splash bundle only when IsNeedToPreloadAssetBundle returns false. Without a
        // splash, gameBundle is cleared so Hide unloads nothing.
        if (currentGame != null && currentGame.Splash != null)
        {
            gameBundle = currentGame.Splash.AssetBundle;
            if (!assetsBundlesManager.IsNeedToPreloadAssetBundle(gameBundle))
            {
                assetsBundlesManager.LoadAssetBundle(gameBundle);
            }
        }
        else
        {
            gameBundle = null;
        }
    }

    private void LoadHybridLobby(bool updateGameFlow)
    {
        // The hide coroutine is hosted by PopupsManager.Instance rather than this component, and
        // it is passed to LinearMultyAction ahead of the lobby load.
        CoroutineAction hide = new CoroutineAction(PopupsManager.Instance, Hide());
        FunctionalityAction loadHybridLobby = new FunctionalityAction(() =>
        {
            ScenesManager.Instance.LoadLobby(updateGameFlow, false);
        });

        LinearMultyAction action = new LinearMultyAction(hide, loadHybridLobby);
        action.Execute();
    }

    private void NewGameUnlockedHybrid_ButtonClick()
    {
        // The hybrid get button loads the lobby with updateGameFlow true; the secret-level button
        // passes false.
        LoadHybridLobby(true);
    }

    private void OnCoinsChanged()
    {
        Action handler = CoinsChanged;
        if (handler != null) handler();
    }

    private void OnHided()
    {
        Action handler = Hided;
        if (handler != null) handler();
    }

    private void PlayNow()
    {
        // Same pattern as LoadHybridLobby: hide hosted on PopupsManager, then load the found game.
        CoroutineAction hide = new CoroutineAction(PopupsManager.Instance, Hide());
        FunctionalityAction playNow = new FunctionalityAction(() =>
        {
            ScenesManager.Instance.LoadGame(game);
        });

        LinearMultyAction action = new LinearMultyAction(hide, playNow);
        action.Execute();
    }

    private void SecretLevel_ButtonClick()
    {
        LoadHybridLobby(false);
    }

    private void ShowBonus(GameBonusRecord currentBonus)
    {

        // Each bonus type fills its own label and flips to its view. Only coins raises
        // CoinsChanged. Diamonds shows both the new and the previous value. An unknown type throws
        // ArgumentOutOfRangeException.
        switch (currentBonus.type)
        {
            case GameClassBonus.cbCoins:
                coinsReward.coinsLabel.text = currentBonus.value.ToString(CultureInfo.InvariantCulture);
                ChangePopup(coinsReward.animation);
                OnCoinsChanged();
                break;
            case GameClassBonus.cbBigBetlevel:
                maxBetIncreased.maxBetLabel.text = currentBonus.value.ToString(CultureInfo.InvariantCulture);
                ChangePopup(maxBetIncreased.animation);
                break;
            case GameClassBonus.cbExp:
                sameBetMoreDiamonds.currentDiamondsLabel.text = currentBonus.value.ToString(CultureInfo.InvariantCulture);
                sameBetMoreDiamonds.lastDiamondsLabel.text = currentBonus.lastValue.ToString(CultureInfo.InvariantCulture);
                ChangePopup(sameBetMoreDiamonds.animation);
                break;
            default:
                throw new ArgumentOutOfRangeException();
        }
    }

    private void ShowGamePopup()
    {
        //обратить внимание - если игра - спешал, то надо показать другой попап
        if (game.PortalType == PortalType.SecretUnlocked)
        {
            // The secret view and its sound are chosen before the game-type switch, so they apply
            // in both MultiSlot and Hybrid.
            ChangePopup(secretLevel.animation);
            AudioManager.PlaySound("SecretLevelPopupShowing");
        }
        else
        {
            // Any configured game type other than MultiSlot or Hybrid throws
            // ArgumentOutOfRangeException.
            switch (Configuration.Instance.gameType)
            {
                case GameType.MultiSlot:
                    ShowNewGamePopup();
                    break;
                case GameType.Hybrid:
                    ShowNewGamePopupHybrid();
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }
    }

    private void ShowNewGamePopup()
    {
        ChangePopup(newGameUnlocked.animation);
        StartCoroutine(ShowNextLevelSplashCoroutine(newGameUnlocked.newGameLabel, newGameUnlocked.splashParent));
    }

    private void ShowNewGamePopupHybrid()
    {
        // The reward is computed at the current max bet; a reward of 1500 shows "+1500 Free
        // Coins".
        long bet = GameContext.GameLogic.MaxBet;
        long reward = game.GetReward(bet);
        newGameUnlockedHybrid.rewardText.text = string.Format("+{0} Free Coins",reward);

        ChangePopup(newGameUnlockedHybrid.animation);
        StartCoroutine(ShowNextLevelSplashCoroutine(newGameUnlockedHybrid.newGameLabel, newGameUnlockedHybrid.splashParent));
    }

    private IEnumerator ShowNextLevelSplashCoroutine(UILabel gameLabel, GameObject parent)
    {
        gameLabel.text = game.Name;
        Splash splashData = game.Splash;
        // A game without Splash data skips the asset request. If the request finishes with no
        // GameObject, the DefaultSplash resource is used instead. If that resource is missing too,
        // nothing is added.
        AssetBundleRequest bundleRequest = splashData == null ? null : assetsBundlesManager.LoadAssetFromAssetBundleAsync(splashData.PrefabName,
            splashData.AssetBundle, typeof (GameObject));

        GameObject splash;
        if (bundleRequest == null)
        {
            splash = GetDefaultSplash();
        }
        else
        {
            yield return bundleRequest;
            splash = bundleRequest.asset as GameObject;
            if (splash == null)
            {
                splash = GetDefaultSplash();
            }
        }

        if (splash != null)
        {
            childSplash = NGUITools.AddChild(parent, splash);
        }
    }

    /// <summary>
    /// Groups of inspector references, one per sub-view. Each animation is flipped by ChangeView
    /// and so needs "Open" and "Close" clips.
    /// </summary>
    [Serializable]
    public class CoinsReward
    {
        public Animation animation;
        public UILabel coinsLabel;
    }

    [Serializable]
    public class LevelUnlocked
    {
        public Animation animation;
        public UILabel levelLabel;
    }

    [Serializable]
    public class MaxBetIncreased
    {
        public Animation animation;
        public UILabel maxBetLabel;
    }

    [Serializable]
    public class NewGameUnlocked
    {
        public Animation animation;
        public UIButton laterButton;
        public UILabel newGameLabel;
        public UIButton playNowButton;
        public GameObject splashParent;
    }

    [Serializable]
    public class NewGameUnlockedHybrid
    {
        public Animation animation;
        public UIButton getButton;
        public UILabel newGameLabel;
        public UILabel rewardText;
        public GameObject splashParent;
    }

    [Serializable]
    public class SameBetMoreDiamonds
    {
        public Animation animation;
        public UILabel currentDiamondsLabel;
        public UILabel lastDiamondsLabel;
    }

    [Serializable]
    public class SecretLevel
    {
        public Animation animation;
        public UIButton getButton;
    }
}

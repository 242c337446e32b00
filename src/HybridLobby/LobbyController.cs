/*
 * Drives the lobby scene. Start wires the button and indicator handlers, derives portal spacing
 * from the screen aspect, places the scroll buttons, initializes the coin and diamond controllers
 * and starts InitializePortals. That coroutine waits for the game list and packs the games into
 * groups of portals with spacers between them. It then blocks UI input while images load and the
 * scene-load event arrives, and plays the secret, unordered and unlock animations. Afterwards it
 * may show a one-time locked-game dialog, an ad and a Facebook connection. Shown animations are
 * remembered through PersistenceManager under keys built from each game's name and level.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using GameLogic;
using Slots.GameFlow;
using UnityEngine;

namespace HybridLobby
{
    public class LobbyController : MonoBehaviour
    {
        [SerializeField] protected UIButton buttonLeft;
        [SerializeField] protected UIButton buttonRight;
        [SerializeField] protected UICenterOnChild centerOnChild;
        [SerializeField] protected CoinsController coinsController;
        [SerializeField] protected DiamondsController diamondsController;
        [SerializeField] protected DotsInitializer dotsInitializer;
        [SerializeField] protected UIScrollBarIndicator indicator;
        [SerializeField] protected LobbyPopups popups;
        [SerializeField] protected GameObject portalsParent;
        [SerializeField] protected Prefabs prefabs;
        [SerializeField] protected UIButton rateUsButton;
        [SerializeField] protected UIScrollBar scrollBar;
        [SerializeField] protected UIScrollView scrollView;
        [SerializeField] protected GameObject spacersParent;
        [SerializeField] protected StartTweenOnPress startTweenOnPress;

        [SerializeField] protected float portalWidth = 410;
        private int currentGroupIndex;
        private Diamonds diamonds;
        private GameFlow gameFlow;
        private GameLogicWrapper gameLogic;
        private List<LobbyPortalsGroup> groups;
        /// <summary>
        /// Set by the ScenesManager LevelLoaded event; InitializePortals waits for it before
        /// playing any animation.
        /// </summary>
        private bool levelLoaded;
        /// <summary>
        /// This value and the two below are computed once by CalculatePortalWidth and reused for
        /// group layout, spacer placement and scroll-button placement.
        /// </summary>
        private float localWidth;
        private float padding;
        private float portalWidthWithPadding;
        private List<GameObject> spacers;

        [Serializable]
        public class LobbyPopups
        {
            public AdPopup adPopup;
            public DownloadPopup downloadPopup;
            public GameLockedPopup gameLockedPopup;
            public AnimatedPopup secretGamePopup;
        }

        [Serializable]
        public class Prefabs
        {
            public GameObject portalsGroupPrefab;
            public GameObject secretPortalCreationEffect;
            public GameObject spacerPrefab;
            public GameObject unorderedPortalEffect;
        }

        protected void Awake()
        {
            // Subscribed in Awake, which runs before Start, so a LevelLoaded raised while portals
            // are still being created sets the flag in time.
            BaseGenericSingleton<ScenesManager>.Instance.LevelLoaded += Instance_LevelLoaded;
        }

        protected void OnDestroy()
        {
            BaseGenericSingleton<ScenesManager>.Instance.LevelLoaded -= Instance_LevelLoaded;
            // Also detaches the Facebook handler in case the scene closes before the request
            // finished; removing a handler that is not attached has no effect.
            BaseGenericSingleton<FacebookManager>.Instance.RequestFinished -= Facebook_RequestFinished;
        }

        protected void Start()
        {
            SetEventsHandlers();
            InitializeFields();
            SetScrollButtons();
            InitializeControllers();
            StartCoroutine(InitializePortals());
            PlayStartSound();
        }

        private void Facebook_RequestFinished(long prize)
        {
            // One-shot: the handler unsubscribes itself so a later request does not award coins
            // again.
            BaseGenericSingleton<FacebookManager>.Instance.RequestFinished -= Facebook_RequestFinished;
            if (prize > 0)
                coinsController.AddCoins(prize, true);
        }

        private void Group_RewardCollected(long reward)
        {
            coinsController.AddCoins(reward, false);
        }

        private void Instance_LevelLoaded()
        {
            levelLoaded = true;
        }

        private void ScrollIndicator_Changed()
        {
            // The last-sprite check wins, so if the indicator reports both the first and the last
            // sprite as active, only the left button stays enabled.
            if (indicator.IsLastSpriteActive)
            {
                buttonRight.isEnabled = false;
                buttonLeft.isEnabled = true;
            }
            else if (indicator.IsFirstSpriteActive)
            {
                buttonRight.isEnabled = true;
                buttonLeft.isEnabled = false;
            }
            else
            {
                buttonRight.isEnabled = true;
                buttonLeft.isEnabled = true;
            }
        }

        private void AddTweensToGroups()
        {
            foreach (var group in groups)
                group.AddTweens();
            LobbyPortalsGroup.UpdateTweens();
        }

        private IEnumerator BetAd()
        {
            var adPopup = popups.adPopup;
            while (!adPopup.IsSyncDataReady())
                yield return null;

            adPopup.Show(true, AdPopup.AdShowingMode.Lobby, true);
        }

        private void BlockInput(bool block)
        {
            // Disabling every UICamera stops NGUI from delivering input while animations run;
            // passing false turns them all back on.
            var cameras = FindObjectsOfType(typeof (UICamera));
            foreach (UICamera camera in cameras)
                camera.enabled = !block;
        }

        private void ButtonLeftClick()
        {
            // Manual scrolling stays off during the centering move and is turned back on by
            // EnableScrollViewOnCenterFinished.
            scrollView.enabled = false;
            int index = GetCenterGroupIndex();
            // Clamping keeps the target in range, so pressing left on group 0 simply recenters on
            // group 0.
            int toIndex = Mathf.Clamp(index - 1, 0, groups.Count - 1);
            centerOnChild.onFinished = EnableScrollViewOnCenterFinished;
            centerOnChild.CenterOn(groups[toIndex].Transform);
        }

        private void ButtonRightClick()
        {
            scrollView.enabled = false;
            int index = GetCenterGroupIndex();
            int toIndex = Mathf.Clamp(index + 1, 0, groups.Count - 1);
            centerOnChild.onFinished = EnableScrollViewOnCenterFinished;
            centerOnChild.CenterOn(groups[toIndex].Transform);
        }

        private void CalculatePortalWidth()
        {
            var size = GetScreenSize();
            // GetScreenSize puts the longer side first, so aspect is at least 1. On a 1920x1080
            // screen the aspect is about 1.778 and localWidth about 2731. With portalWidth 410,
            // padding is (2731 - 1640) / 5 ≈ 218, which gives portalWidthWithPadding ≈ 628.
            var aspect = size.x/size.y;
            localWidth = 1536*aspect;
            padding = (localWidth - portalWidth*4)/5;
            portalWidthWithPadding = padding + portalWidth;
        }

        private void ConnectFacebook()
        {
            var instance = BaseGenericSingleton<FacebookManager>.Instance;
            if (instance.supportFacebook)
            {
                instance.RequestFinished += Facebook_RequestFinished;
                instance.Connect(Location.start);
            }
        }

        private LobbyPortalsGroup CreateGroup()
        {
            var groupGameObject = NGUITools.AddChild(portalsParent, prefabs.portalsGroupPrefab);
            var group = groupGameObject.GetComponent<LobbyPortalsGroup>();
            // Group rewards go to the coin controller with false as the second argument, while
            // Facebook prizes pass true.
            group.RewardCollected += Group_RewardCollected;
            group.Initialize(startTweenOnPress, popups.downloadPopup, portalWidthWithPadding);
            return group;
        }

        private void CreateNewEmptyGroup()
        {
            // Keeps groups, spacers and dots in step: one new group, one spacer between it and the
            // previous group, and one new dot.
            groups.Add(CreateGroup());
            spacers.Add(CreateSpacer());
            RepositionItems();
            dotsInitializer.AddItem();
        }

        private IEnumerator CreatePortals()
        {
            // Polls once per frame until the game flow reports its games are ready.
            while (!gameFlow.IsGamesInitialized)
                yield return null;

            groups = new List<LobbyPortalsGroup>();
            spacers = new List<GameObject>();
            var currentGroup = CreateGroup();
            groups.Add(currentGroup);
            var portals = gameFlow.Games;
            foreach (var portal in portals)
            {
                // A new group starts only when the current one has no free socket, so there is
                // always one spacer fewer than there are groups.
                if (currentGroup.IsFull())
                {
                    currentGroup = CreateGroup();
                    groups.Add(currentGroup);
                    spacers.Add(CreateSpacer());
                }

                currentGroup.AddPortal(portal);
            }

            // Pads the last group with empty portals so its every socket holds one; HasEmptyItem
            // depends on empty slots sitting at the end.
            currentGroup.AddEmptyPortals();
            RepositionItems();
            dotsInitializer.Initialize(groups.Count);
        }

        private GameObject CreateSpacer()
        {
            var spacer = NGUITools.AddChild(spacersParent, prefabs.spacerPrefab);
            return spacer;
        }

        private void EnableScrollViewOnCenterFinished()
        {
            scrollView.enabled = true;
            centerOnChild.onFinished = null;
        }

        /// <summary>
        /// A game qualifies only when it is above level 1, is of a downloadable, downloaded or
        /// local portal type, and has no recorded unlock animation.
        /// </summary>
        private bool GameCanBeUnlocked(Game game)
        {
            return game.Level > 1
                   && (game.PortalType == PortalType.AvailableForDownload || game.PortalType == PortalType.Downloaded ||
                       game.PortalType == PortalType.LocalGame)
                   && !WasPortalAnimationShown(game);
        }

        private int GetCenterGroupIndex()
        {
            // Falls back to 0 when nothing is centered or the centered object is not one of the
            // groups.
            var index = 0;
            var centeredObject = centerOnChild.centeredObject;
            if (centeredObject != null)
            {
                for (var i = 0; i < groups.Count; i++)
                {
                    var group = groups[i];
                    if (group.gameObject == centeredObject)
                    {
                        index = i;
                        break;
                    }
                }
            }
            return index;
        }

        private LobbyPortalsGroup GetCurrentGroup()
        {
            // Picks the last group in list order whose first portal's level does not exceed the
            // player's level, defaulting to the first group. For example, with groups starting at
            // levels 1, 5 and 9 and player level 6, the second group is chosen.
            var currentLevel = diamonds.CurrentLevel;
            var currentGroup = groups[0];

            foreach (var group in groups)
            {
                var minLevel = group.GetMinLevel();
                if (minLevel <= currentLevel)
                    currentGroup = group;
            }
            return currentGroup;
        }

        private PortalBase GetLocalLockedPortal()
        {
            // Returns the first local-game portal, in group and slot order, whose level is above
            // the player's current level, or null if there is none.
            var level = diamonds.CurrentLevel;
            foreach (var group in groups)
            {
                for (var i = 0; i < group.Count; i++)
                {
                    var portal = group[i];
                    var game = portal.Item;

                    if (game != null)
                        if ((game.PortalType == PortalType.LocalGame) && (game.Level > level))
                            return portal;
                }
            }
            return null;
        }

        private string GetPortalShownKey(Game game)
        {
            // For example, a game named X at level 3 gives the key "X3PortalAnimationWasShown".
            return string.Format("{0}{1}{2}", game.Name, game.Level, "PortalAnimationWasShown");
        }

        private Vector2 GetScreenSize()
        {
            var screenSize = NGUITools.screenSize;
            // Returns the larger side first, so the width math treats the screen as landscape
            // whatever its orientation.
            return new Vector2(Mathf.Max(screenSize.x, screenSize.y), Mathf.Min(screenSize.x, screenSize.y));
        }

        private SecretPortal GetSecretUnlockedPortal()
        {
            // Returns the first portal whose game type is SecretUnlocked; the as-cast yields null
            // if that portal is not a SecretPortal.
            foreach (var group in groups)
            {
                for (var i = 0; i < group.Count; i++)
                {
                    var portal = group[i];
                    if (portal.Item != null)
                    {
                        if (portal.Item.PortalType == PortalType.SecretUnlocked)
                            return portal as SecretPortal;
                    }
                }
            }
            return null;
        }

        private void InitializeControllers()
        {
            coinsController.Initialize(gameLogic.Coins);
            diamondsController.Initialize(gameLogic.Diamonds);
            // Kept so that GetCurrentGroup and GetLocalLockedPortal can read the player's current
            // level.
            diamonds = gameLogic.Diamonds;
            EventDelegate.Set(rateUsButton.onClick, MoreGames);
        }

        private void InitializeFields()
        {
            CalculatePortalWidth();
            gameFlow = GameContext.GameFlow;
            gameLogic = GameContext.GameLogic;
            gameLogic.ResetFee();
        }

        private IEnumerator InitializePortals()
        {
            // Portals must exist before input is blocked, images load and the animations search
            // the groups.
            yield return StartCoroutine(CreatePortals());

            BlockInput(true);
            yield return null;
            LoadPortalsImages();

            // The scene-load event may already have fired, in which case this loop exits at once.
            while (!levelLoaded)
                yield return null;
            yield return StartCoroutine(ShowAnimation());
            yield return StartCoroutine(ShowUnorderedAnimation());
            // Input returns only after both animation phases; the locked-game dialog, ad and
            // Facebook steps run with input enabled.
            BlockInput(false);

            yield return StartCoroutine(ShowGameLockedDialog());

            StartCoroutine(BetAd());
            ConnectFacebook();
        }

        private void LoadPortalsImages()
        {
            foreach (var group in groups)
                group.LoadImages();
        }

        private void MoreGames()
        {
            var bridge = BaseGenericSingleton<SlibBridge>.Instance;
            // The click does nothing unless the bridge reports its data ready.
            if (bridge.IsSyncDataReady(false, false)) bridge.LaunchSync(true);
        }

        private void PlayStartSound()
        {
            // The welcome sound plays only when arriving from the start scene; the lobby playlist
            // is set every time.
            if (BaseGenericSingleton<ScenesManager>.Instance.PreviousScene == Scenes.Start)
                AudioManager.PlaySound("Welcome");
            AudioManager.ChangePlaylist("LobbyMusic");
        }

        private void RepositionItems()
        {
            // Groups sit step = 4.85 portal-with-padding widths apart, and spacer i sits halfway
            // between group i and group i+1. With portalWidthWithPadding 628, step ≈ 3046 and the
            // first spacer is at ≈ 1523.
            var portalHalf = portalWidthWithPadding*0.85f;
            float right = portalWidthWithPadding*4;
            float step = right + portalHalf;
            var half = (right + portalHalf)/2;
            for (var i = 0; i < groups.Count; i++)
            {
                var group = groups[i];
                group.Transform.localPosition = new Vector3(step*i, 0, 0);
            }

            for (var i = 0; i < spacers.Count; i++)
            {
                var spacer = spacers[i];
                spacer.transform.localPosition = new Vector3(half + step*i, 0, 0);
            }
        }

        private void SavePortalAnimationShownState(Game gameForAnimation)
        {
            // Each flag is saved right away, so it is written after every animation rather than in
            // one batch.
            PersistenceManager.SetInt(GetPortalShownKey(gameForAnimation), 1);
            PersistenceManager.Save();
        }

        private void SetEventsHandlers()
        {
            EventDelegate.Set(buttonLeft.onClick, ButtonLeftClick);
            EventDelegate.Set(buttonRight.onClick, ButtonRightClick);
            indicator.Changed += ScrollIndicator_Changed;
        }

        private void SetScrollButtons()
        {
            float rightToPortal;
            // With padding above 115, the buttons sit 30 units past the outer edge of the second
            // portal from the center. For example, 628 and 410 give 942 + 205 + 30 = 1177.
            // Otherwise they sit 80 units in from the half-width edge, and the left button mirrors
            // the right one across x = 0.
            if (padding > 115)
            {
                var right = portalWidthWithPadding*1.5f;
                var toPortalEnd = right + portalWidth*.5f;
                rightToPortal = toPortalEnd + 30;
            }
            else
            {
                rightToPortal = localWidth*.5f - 80;
            }
            buttonRight.transform.localPosition = new Vector3(rightToPortal, 0, 0);
            buttonLeft.transform.localPosition = new Vector3(-rightToPortal, 0, 0);
        }

        private IEnumerator ShowAnimation()
        {
            // The secret portal's flag is saved before any animation, so it is recorded even when
            // the new-secret-game path runs instead of Open.
            var secretPortal = GetSecretUnlockedPortal();
            if (secretPortal != null)
                SavePortalAnimationShownState(secretPortal.Item);

            if (gameFlow.NewSecretGame != null)
                yield return StartCoroutine(ShowSecretAnimation());
            else if (secretPortal != null)
                yield return StartCoroutine(secretPortal.Open());

            // After the secret handling, centers on the group matching the player's level, waits
            // one second, plays the unlocks and only then attaches drag tweens to every portal.
            var currentGroup = GetCurrentGroup();
            centerOnChild.CenterOn(currentGroup.Transform);
            yield return new WaitForSeconds(1f);
            yield return StartCoroutine(UnlockPortals());

            AddTweensToGroups();
        }

        private IEnumerator ShowGameLockedDialog()
        {
            var portal = GetLocalLockedPortal() as PortalWithImage;
            if (portal != null)
            {
                // Keyed by package id, so each locked game's dialog is shown at most once.
                var key = String.Format("ShowGameLockedDialog{0}", portal.Item.PackageId);
                if (PersistenceManager.GetInt(key, 0) == 0)
                {
                    var popup = popups.gameLockedPopup;
                    // Gives a missing image two seconds to arrive, then shows the popup whether or
                    // not it loaded.
                    if (portal.Image == null)
                        yield return new WaitForSeconds(2f);
                    popup.Show(portal.Image, portal.Item);
                    while (popup.IsShowing)
                        yield return null;
                    PersistenceManager.SetInt(key, 1);
                    PersistenceManager.Save();
                }
            }
        }

        private IEnumerator ShowSecretAnimation()
        {
            // Makes sure the last group has a free slot for the effect to fill; a full last group
            // first gets a new empty group.
            if (!groups[groups.Count - 1].HasEmptyItem)
                CreateNewEmptyGroup();

            SavePortalAnimationShownState(gameFlow.NewSecretGame);
            yield return null;

            var effectGameObject = NGUITools.AddChild(portalsParent, prefabs.secretPortalCreationEffect);
            var effect = effectGameObject.GetComponent<SecretPortalCreationEffect>();

            yield return
                StartCoroutine(effect.ShowAnimation(groups, gameFlow.NewSecretGame, centerOnChild,
                    portalWidthWithPadding));

            // The game is added to the game flow only after the creation effect has finished.
            gameFlow.InsertNewSecretGame();
        }

        private IEnumerator ShowUnorderedAnimation()
        {
            if ((gameFlow.NewUnorderedGames != null)
                && (gameFlow.NewUnorderedGames.Count > 0))
            {
                var popup = popups.secretGamePopup;
                popup.Show();
                // Input is turned on only while the popup is open, then blocked again for the
                // per-game effects.
                BlockInput(false);
                while (popup.IsShowing)
                    yield return null;
                BlockInput(true);
                foreach (var newUnorderedGame in gameFlow.NewUnorderedGames)
                {
                    // Checked for each game, because every effect may fill the last free slot.
                    if (!groups[groups.Count - 1].HasEmptyItem)
                        CreateNewEmptyGroup();

                    yield return null;

                    var effectGameObject = NGUITools.AddChild(portalsParent, prefabs.unorderedPortalEffect);
                    var effect = effectGameObject.GetComponent<UnorderedPortalCreationEffect>();

                    yield return
                        StartCoroutine(effect.ShowAnimation(groups, newUnorderedGame, centerOnChild,
                            portalWidthWithPadding));

                    SavePortalAnimationShownState(newUnorderedGame);
                }
                // All unordered games are inserted together, after every effect has played.
                gameFlow.InsertUnorderedGames();
            }
        }

        private IEnumerator UnlockPortals()
        {
            // Only games at the player's current level are considered. For each one that
            // qualifies, its flag is saved first, then the first portal found for it across the
            // groups is unlocked, one after another.
            var gamesForCurrentLevel = gameFlow.GetGamesWithLevel(gameLogic.CurrentLevel);
            foreach (var game in gamesForCurrentLevel)
            {
                if (GameCanBeUnlocked(game))
                {
                    SavePortalAnimationShownState(game);
                    foreach (var group in groups)
                    {
                        var portal = group.GetItemByGame(game) as Portal;
                        if (portal != null)
                        {
                            yield return StartCoroutine(portal.Unlock());
                            break;
                        }
                    }
                }
            }
        }

        private bool WasPortalAnimationShown(Game gameForAnimation)
        {
            return PersistenceManager.GetInt(GetPortalShownKey(gameForAnimation), 0) > 0;
        }
    }
}

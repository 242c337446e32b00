// The lobby of the hybrid build (the hybrid game flow's "HybridLobby"): pages of four portals that
// LobbyController builds from the game flow's games, the page dots, the carousel's tweens, the
// player's coins and level, the game-locked, download and secret-game popups, and the effects that
// bring in a secret or an unordered portal. Portals are clones of one prefab each, so their buttons
// have the same names on every portal: a tap reaches the first active one, in page order.
using HybridLobby;
using UnityEngine;

namespace Player
{
    public static partial class Scenes
    {
        /// <summary>The bundle named by the hybrid configuration's p_image, and the art it holds.</summary>
        const string PortalImages = "PortalImages";

        static void HybridLobby()
        {
            GameObject art = Engine.CreatePrefab("PortalArt");
            Child<UISprite>(art, "PortalSprite");
            AssetBundle.Register(PortalImages, "Portal", art);

            global::HybridLobby.LobbyController lobby = new GameObject("HybridLobby").AddComponent<global::HybridLobby.LobbyController>();
            Set(lobby, "buttonLeft", Button(lobby, "PreviousPage"));
            Set(lobby, "buttonRight", Button(lobby, "NextPage"));

            UIScrollView scrollView = Child<UIScrollView>(lobby, "Pages");
            GameObject portals = Child(scrollView, "Portals");
            UICenterOnChild centerOnChild = portals.AddComponent<UICenterOnChild>();
            Set(lobby, "scrollView", scrollView);
            Set(lobby, "portalsParent", portals);
            Set(lobby, "centerOnChild", centerOnChild);
            Set(lobby, "spacersParent", Child(scrollView, "Spacers"));

            // The carousel: pressing the pages turns them, letting go turns them back.
            StartTweenOnPress carousel = scrollView.gameObject.AddComponent<StartTweenOnPress>();
            TweenCircleScrollItems turn = scrollView.gameObject.AddComponent<TweenCircleScrollItems>();
            turn.to = 0f;
            TweenCircleScrollItems turnBack = scrollView.gameObject.AddComponent<TweenCircleScrollItems>();
            turnBack.from = 0f;
            turn.enabled = turnBack.enabled = false;
            Set(carousel, "tweensToPressed", new UITweener[] { turn });
            Set(carousel, "tweensToUnpressed", new UITweener[] { turnBack });
            Set(lobby, "startTweenOnPress", carousel);

            UIScrollBar scrollBar = Child<UIScrollBar>(lobby, "PagesScrollBar");
            Set(lobby, "scrollBar", scrollBar);
            scrollView.horizontalScrollBar = scrollBar;
            UIScrollBarIndicator indicator = Child<UIScrollBarIndicator>(lobby, "PageDots");
            Set(indicator, "scrollBar", scrollBar);
            Set(lobby, "indicator", indicator);
            DotsInitializer dots = indicator.gameObject.AddComponent<DotsInitializer>();
            Dot dot = Prefab<Dot>("Dot");
            dot.mainSprite = dot.gameObject.AddComponent<UISprite>();
            Set(dots, "dotPrefab", dot);
            Set(dots, "parentGrid", indicator.gameObject.AddComponent<UIGrid>());
            Set(dots, "indicator", indicator);
            Set(lobby, "dotsInitializer", dots);

            CoinsController coins = Child<CoinsController>(lobby, "Coins");
            Set(coins, "odometer", Odometer(coins, "CoinsOdometer"));
            Set(lobby, "coinsController", coins);
            DiamondsController level = Child<DiamondsController>(lobby, "Level");
            Set(level, "levelLabel", Label(level, "LevelNumber"));
            DiamondsProgressBar progress = Child<DiamondsProgressBar>(level, "LevelProgress");
            Set(progress, "label", Label(progress, "LevelProgressText"));
            Set(progress, "progressBar", Child<UISlider>(progress, "LevelProgressBar"));
            RunningLine runningLine = Child<RunningLine>(progress, "LevelRunningLine");
            UILabel runningLabel = runningLine.gameObject.AddComponent<UILabel>();
            runningLabel.enabled = false;
            Set(runningLine, "label", runningLabel);
            Set(progress, "runningLine", runningLine);
            Set(level, "progressBar", progress);
            Set(lobby, "diamondsController", level);
            Set(lobby, "rateUsButton", TextButton(lobby, "MoreGames", "NextLobby"));

            var popups = new global::HybridLobby.LobbyController.LobbyPopups
            {
                adPopup = Ad(lobby, "LobbyAd", false),
                downloadPopup = Download(lobby),
                gameLockedPopup = GameLocked(lobby),
                secretGamePopup = Animated<AnimatedPopup>(lobby, "SecretGame", "Ok")
            };
            Set(lobby, "popups", popups);

            GameObject spacer = Engine.CreatePrefab("Spacer");
            spacer.AddComponent<UISprite>();
            Set(lobby, "prefabs", new global::HybridLobby.LobbyController.Prefabs
            {
                portalsGroupPrefab = PortalsGroup().gameObject,
                secretPortalCreationEffect = CreationEffect<SecretPortalCreationEffect>("SecretPortalCreation").gameObject,
                unorderedPortalEffect = CreationEffect<UnorderedPortalCreationEffect>("UnorderedPortalCreation").gameObject,
                spacerPrefab = spacer
            });
        }

        /// <summary>A page: four sockets and the portal prefabs for a game, a secret and an empty place.</summary>
        static LobbyPortalsGroup PortalsGroup()
        {
            LobbyPortalsGroup group = Prefab<LobbyPortalsGroup>("Page");
            var sockets = new Transform[4];
            for (int i = 0; i < sockets.Length; i++)
                sockets[i] = Child(group, "Socket" + (i + 1)).transform;
            Set(group, "sockets", sockets);
            Set(group, "portalPrefab", GamePortal(Engine.CreatePrefab("Portal")));
            Set(group, "secretPortalPrefab", SecretPortal());
            Set(group, "emptyPortalPrefab", Prefab<EmptyPortal>("EmptyPortal"));
            return group;
        }

        /// <summary>
        /// A game's portal: its name, the locked sign with the level, the play, download and collect
        /// buttons (the collect clip hides the collect button), and the view its image comes into.
        /// </summary>
        static global::HybridLobby.Portal GamePortal(GameObject portalObject)
        {
            global::HybridLobby.Portal portal = portalObject.AddComponent<global::HybridLobby.Portal>();
            PortalWithImage(portal, "Locked");
            Set(portal, "playButton", TextButton(portal, "Play", "Play"));
            Set(portal, "downloadButton", TextButton(portal, "Download", "Install"));
            Animation collectAnimation = Child<Animation>(portal, "CollectView");
            UIButton collect = Button(collectAnimation, "Collect");
            Set(portal, "collectButton", collect);
            Set(portal, "collectLabel", Label(collect, "CollectReward"));
            collect.gameObject.SetActive(false);
            var collected = new AnimationClip { name = "collect", length = 0.5f };
            collected.SetCurve("Collect", typeof(GameObject), "m_IsActive", new AnimationCurve(new Keyframe(0f, 0f)));
            collectAnimation.AddClip(collected, "collect");
            Set(portal, "collectAnimation", collectAnimation);
            Set(portal, "loadingView", Child(portal, "Loading"));
            Set(portal, "normalView", Child(portal, "Image"));
            Set(portal, "imageParent", portal.transform.Find("Image").gameObject);
            return portal;
        }

        /// <summary>A secret portal: a locked sign with its level, which its opening clip (the first) takes away.</summary>
        static SecretPortal SecretPortal()
        {
            SecretPortal portal = Prefab<SecretPortal>("SecretPortal");
            Animation open = portal.gameObject.AddComponent<Animation>();
            var opening = new AnimationClip { name = "open", length = 1f };
            opening.SetCurve("SecretLocked", typeof(GameObject), "m_IsActive", new AnimationCurve(new Keyframe(0f, 1f), new Keyframe(0.5f, 0f)));
            open.AddClip(opening, "open");
            Set(portal, "animationComponent", open);
            PortalWithImage(portal, "SecretLocked");
            Set(portal, "downloadButton", Button(portal, "SecretDownload"));
            portal.transform.Find("SecretDownload").gameObject.SetActive(false);
            Set(portal, "loadingView", Child(portal, "SecretLoading"));
            Set(portal, "imageParent", Child(portal, "SecretImage"));
            return portal;
        }

        /// <summary>The name, the locked sign (a button with the level) and its clips, of a portal with an image.</summary>
        static void PortalWithImage(PortalWithImage portal, string lockedName)
        {
            Set(portal, "gameName", Label(portal, "GameName"));
            UIButton locked = Button(portal, lockedName);
            Set(portal, "lockedButton", locked);
            Set(portal, "lockedLevelLabel", Label(locked, lockedName + "Level"));
            Animation lockAnimation = portal.GetComponent<Animation>() ?? portal.gameObject.AddComponent<Animation>();
            Clip(lockAnimation, "level-locked", 0.5f);
            Clip(lockAnimation, "level-activate", 1f);
            Set(portal, "lockAnimation", lockAnimation);
        }

        /// <summary>The effect that brings a new portal in between two halves of a page.</summary>
        static T CreationEffect<T>(string name) where T : PortalCreationEffect
        {
            T effect = Prefab<T>(name);
            effect.animationComponent = effect.gameObject.AddComponent<Animation>();
            Clip(effect.animationComponent, "create", 1.5f);
            effect.portalLeft = Child(effect, "PortalsLeft").transform;
            effect.portalRight = Child(effect, "PortalsRight").transform;
            effect.portal = GamePortal(Child(effect, "NewPortal"));
            return effect;
        }

        static DownloadPopup Download(Component parent)
        {
            DownloadPopup popup = Animated<DownloadPopup>(parent, "Download", "Close");
            GameObject view = View(popup);
            Set(popup, "portalParent", Child(view, "DownloadPortal"));
            Set(popup, "labelFreeCoins", Label(view, "DownloadFreeCoins"));
            Set(popup, "labelFreeCoinsPortal", Label(view, "DownloadFreeCoinsPortal"));
            Set(popup, "button", TextButton(view, "DownloadContinue", "Install"));
            return popup;
        }

        static GameLockedPopup GameLocked(Component parent)
        {
            GameLockedPopup popup = Animated<GameLockedPopup>(parent, "GameLocked", "Close");
            GameObject view = View(popup);
            Set(popup, "portalParent", Child(view, "GameLockedPortal"));
            Set(popup, "labelText", Label(view, "GameLockedText"));
            Set(popup, "lockedButtonText", Label(view, "GameLockedLevel"));
            Set(popup, "button", TextButton(view, "GameLockedOk", "Ok"));
            return popup;
        }
    }
}

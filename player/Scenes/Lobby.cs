// The lobbies of the multi-slot game (the game flow's Lobby1 and Lobby2): a portal per game, the
// player's coins and level, the rate-us, menu and buy-coins buttons, and the portal to the other lobby.
// A lobby holds six games (ScenesManager picks the lobby by six unlocked games a lobby): the four
// games are in Lobby1, and Lobby2 would hold the seventh on.
using UnityEngine;

namespace Player
{
    public static partial class Scenes
    {
        /// <summary>
        /// Lobby1 starts at portal index 0 and lays out its four games in the order given, with an
        /// extra portal leading on to Lobby2.
        /// </summary>
        static void Lobby1()
        {
            // The games and points arrays are read together by index, so points needs an entry for
            // each game. Here Angler and Starburst each get one point child ("AnglerPoint1",
            // "StarburstPoint1"), while MythicMaiden and JackHammer get an empty points array.
            LobbyController lobby = Lobby("Lobby1", 0, new[] { "MythicMaiden", "Angler", "Starburst", "JackHammer" }, new[] { 0, 1, 1, 0 });
            // A lobby-switch portal has no points and is built open, so its play sign shows from
            // the start. It is not a Normal portal, so the play sign is keyed by the portal's own
            // name ("NextLobby") rather than by "Play".
            Set(lobby, "additionalPortal", Portal(lobby, "NextLobby", global::Portal.PortalType.ToNextLobby, 0, true));
        }

        static void Lobby2()
        {
            // With empty arrays, Lobby2's scroll view has an itemsCount of 0 and its portals array
            // is empty; only the PreviousLobby portal is built.
            LobbyController lobby = Lobby("Lobby2", 6, new string[0], new int[0]);
            Set(lobby, "additionalPortal", Portal(lobby, "PreviousLobby", global::Portal.PortalType.ToPreviousLobby, 0, true));
        }

        /// <summary>A lobby of these games (named as their scenes), each with that many level points before the next game.</summary>
        static LobbyController Lobby(string name, int startPortalIndex, string[] games, int[] points)
        {
            LobbyController lobby = new GameObject(name).AddComponent<LobbyController>();
            Animation intro = lobby.gameObject.AddComponent<Animation>();
            // Gives the intro Animation a clip named "intro", 2 seconds long.
            Clip(intro, "intro", 2f);
            Set(lobby, "animationComponent", intro);
            Set(lobby, "startPortalIndex", startPortalIndex);

            UIPanel portalsPanel = Child<UIPanel>(lobby, "Portals");
            LobbyScrollView scrollView = Child<LobbyScrollView>(lobby, "LobbyScrollView");
            // Game portals sit under the "Portals" panel, which the scroll view clips to; items
            // are spaced 400 units apart, and the count equals the number of games.
            Set(scrollView, "clipPanel", portalsPanel);
            Set(scrollView, "itemSize", 400f);
            Set(scrollView, "itemsCount", games.Length);
            Set(lobby, "lobbyScrollView", scrollView);
            var portals = new Portal[games.Length];
            for (int i = 0; i < games.Length; i++)
                portals[i] = Portal(portalsPanel, games[i], global::Portal.PortalType.Normal, points[i], false);
            Set(lobby, "portals", portals);

            YouAreHereAnimation youAreHere = Child<YouAreHereAnimation>(lobby, "YouAreHere");
            Localized(youAreHere, "YouAreHereText", "YouAreHere");
            Set(youAreHere, "animationComponent", youAreHere.gameObject.AddComponent<Animation>());
            // The you-are-here marker needs both the UI camera and the 3D lobby camera; its
            // pointsEffects is left as an empty array rather than null.
            Set(youAreHere, "camera2D", Child<Camera>(lobby, "UICamera"));
            Set(youAreHere, "camera3D", Child<Camera>(lobby, "LobbyCamera"));
            Set(youAreHere, "pointsEffects", new GameObject[0]);
            Set(lobby, "youAreHereAnimation", youAreHere);

            CoinsController coins = Child<CoinsController>(lobby, "Coins");
            Set(coins, "odometer", Odometer(coins, "CoinsOdometer"));
            BuyCoinsController buyCoins = Child<BuyCoinsController>(coins, "BuyCoins");
            Set(buyCoins, "buyCoinsButton", buyCoins.gameObject.AddComponent<UIButton>());
            Localized(buyCoins, "BuyCoinsText", "BuyCoins");
            Set(buyCoins, "animationComponent", buyCoins.gameObject.AddComponent<Animation>());
            Set(buyCoins, "coinsController", coins);
            Set(coins, "buyCoinsController", buyCoins);
            Set(lobby, "coinsController", coins);

            DiamondsController diamonds = Child<DiamondsController>(lobby, "Level");
            Localized(diamonds, "LevelCaption", "Level");
            Set(diamonds, "levelLabel", Label(diamonds, "LevelNumber"));
            DiamondsProgressBar progress = Child<DiamondsProgressBar>(diamonds, "LevelProgress");
            Set(progress, "label", Label(progress, "LevelProgressText"));
            Set(progress, "progressBar", Child<UISlider>(progress, "LevelProgressBar"));
            RunningLine runningLine = Child<RunningLine>(progress, "LevelRunningLine");
            UILabel runningLabel = runningLine.gameObject.AddComponent<UILabel>();
            // The running line's label is added disabled, so it shows no text until it is enabled
            // elsewhere.
            runningLabel.enabled = false;
            Set(runningLine, "label", runningLabel);
            // The running line scrolls at a speed of 200. The progress bar waits 5 seconds of idle
            // before showing it and 10 seconds between repeats.
            Set(runningLine, "speed", 200f);
            Set(progress, "runningLine", runningLine);
            Set(progress, "timeAfterIdleToShowRunningLine", 5f);
            Set(progress, "timeBetweenRunningLineRepeating", 10f);
            Set(diamonds, "progressBar", progress);
            Set(lobby, "diamondsController", diamonds);

            UIButton rateUs = TextButton(lobby, "RateUs", "RateUs");
            Set(lobby, "rateUsButton", rateUs);
            UIButton menu = TextButton(lobby, "Menu", "Menu");
            // The click calls ButtonClick by name on a MenuController placed on the button's own
            // object.
            menu.onClick.Add(new EventDelegate(menu.gameObject.AddComponent<MenuController>(), "ButtonClick"));
            return lobby;
        }

        /// <summary>
        /// A portal a person taps by its name: locked until its "level-activate" clip (or the lobby)
        /// switches the play sign on; the points on the way to the next game light up one by one.
        /// </summary>
        static Portal Portal(Component parent, string name, Portal.PortalType type, int pointCount, bool open)
        {
            Portal portal = Child<Portal>(parent, name);
            portal.type = type;
            // Only Normal portals get a title, and their play sign uses the "Play" key.
            // Lobby-switch portals use their own name as the key instead.
            bool game = type == global::Portal.PortalType.Normal;
            if (game)
                Localized(portal, name + "Title", name);
            GameObject play = Localized(portal, name + "Play", game ? "Play" : name).gameObject;
            GameObject locked = Localized(portal, name + "Locked", "Locked").gameObject;
            Set(portal, "buttonPlay", play);
            Set(portal, "buttonLocked", locked);
            // Exactly one of the two signs is active at the start: Play when open, Locked
            // otherwise.
            play.SetActive(open);
            locked.SetActive(!open);
            Animation animation = portal.gameObject.AddComponent<Animation>();
            // Level-activate lasts 1 second and swaps the signs at 0.5 seconds: Play on, Locked
            // off.
            Switch(animation, "level-activate", 1f, name + "Play", name + "Locked");
            Clip(animation, "level-locked", 0.5f);
            portal.points = new PortalPoint[pointCount];
            for (int i = 0; i < pointCount; i++)
            {
                // Point names are 1-based, so pointCount 2 on "X" gives the children "XPoint1" and
                // "XPoint2".
                PortalPoint point = Child<PortalPoint>(portal, name + "Point" + (i + 1));
                GameObject light = Child(point, "Light");
                GameObject dark = Child(point, "Dark");
                // Each point starts dark with its light hidden. Its dot-activate clip (0.5 seconds
                // long) swaps them at 0.25 seconds.
                light.SetActive(false);
                Set(point, "pointLight", light);
                Set(point, "pointDark", dark);
                Switch(point.gameObject.AddComponent<Animation>(), "dot-activate", 0.5f, "Light", "Dark");
                portal.points[i] = point;
            }
            return portal;
        }

        /// <summary>A clip that, half-way through, switches one child on and another off.</summary>
        static void Switch(Animation animation, string clip, float length, string on, string off)
        {
            var switching = new AnimationClip { name = clip, length = length };
            // The curves drive each GameObject's m_IsActive at a path relative to the Animation's
            // object. "on" goes from 0 to 1 and "off" from 1 to 0 at length / 2; with a length of
            // 1, both flip at 0.5 seconds.
            switching.SetCurve(on, typeof(GameObject), "m_IsActive", new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(length / 2, 1f)));
            switching.SetCurve(off, typeof(GameObject), "m_IsActive", new AnimationCurve(new Keyframe(0f, 1f), new Keyframe(length / 2, 0f)));
            animation.AddClip(switching, clip);
        }

        /// <summary>Nine digit columns, each rolling to the tenth of the one below it.</summary>
        static Odometer Odometer(Component parent, string name)
        {
            Odometer odometer = Child<Odometer>(parent, name);
            // Odometer digit columns are named Digit1 to Digit9; columns[0] is the lowest digit
            // and has no lower column.
            var columns = new OdometerColumnView[9];
            for (int i = 0; i < columns.Length; i++)
            {
                columns[i] = Child<OdometerColumnView>(odometer, name + "Digit" + (i + 1));
                Set(columns[i], "view", Child(columns[i], "Digits"));
                if (i > 0)
                    columns[i].lowerColumn = columns[i - 1];
            }
            Set(odometer, "columns", columns);
            Set(odometer, "lowestDigitColumn", columns[0]);
            return odometer;
        }
    }
}

/*
 * Plays the coin pusher and fruit ninja minigames, and the lobby's connect and invite offers,
 * through scripted player commands, each run on a fresh prefs file. Play makes the bonus game
 * manager open the wanted minigame by marking the other three as played. It then runs the lobby
 * start, opens the bonus game, hooks the controller's Hided event into won, and goes on with the
 * test's steps. A step is a command string, an Action run as setup or assertion, or a Func<string>
 * that decides its command when it is reached. Screen returns the last printed screen, which most
 * checks read.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

namespace Program.Tests
{
    /// <summary>The coin pusher and the fruit ninja, played through the player's commands in their scenes.</summary>
    public class MinigamesFromTheLobbyTests
    {
        /// <summary>
        /// Collects every screen printed in this test, across all of its Play calls.
        /// </summary>
        readonly StringWriter screen = new StringWriter();
        /// <summary>
        /// Stays -1 until the minigame's Hided event fires, so a check on it also shows that the
        /// minigame closed through that event.
        /// </summary>
        long won = -1;

        /// <summary>Plays from the lobby: the minigame as the bonus game MinigamesManager starts, then the steps.</summary>
        void Play(string minigame, params object[] steps)
        {
            // A new prefs file, reloaded, and no game logic, so each Play builds its state from a
            // fresh profile rather than from an earlier test.
            Environment.SetEnvironmentVariable("PROGRAM_PREFS", Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".json"));
            PlayerPrefs.Reload();
            GameContext.GameLogic = null;
            // A fresh profile's first bonus game is the coin pusher; one who played the others gets the one left.
            if (minigame != "CoinPusher")
                PlayerPrefs.SetString("PlayedGamesCoins", "[" + string.Join(",", new[] { "CoinPusher", "FruitNinja", "WheelOfFortune", "CardsOfFate" }.Where(game => game != minigame).Select(game => "\"" + game + "\"")) + "]");
            Action open = () => MinigamesManager.Instance.ShowBonusGameWithPrize();
            Action started = () =>
            {
                Assert.Equal(minigame, Application.loadedLevelName);
                // The level name check comes first so that a wrong game fails here. The handler is
                // added only after the scene is up.
                MinigameController.Instance.Hided += coins => won = coins;
            };
            // Steps are flattened one level, so an array from Repeat becomes that many separate
            // commands. Other steps, Actions and Funcs included, stay as they are.
            var script = new object[] { "wait 6", "tap BonusOk", "wait 1", open, "wait 4", started }.Concat(steps.SelectMany(step => step as object[] ?? new[] { step }));
            global::Player.Player.Run(new SlotTests.Script(script), screen);
        }

        /// <summary>The screen printed after the last command.</summary>
        string Screen()
        {
            string all = screen.ToString();
            // If nothing has been printed yet, LastIndexOf returns -1 and Substring throws.
            return all.Substring(all.LastIndexOf("== ", StringComparison.Ordinal));
        }

        /// <summary>Runs frames until an object of that name is in play (at most a minute), then swipes it.</summary>
        static Func<string> SwipeWhenThere(string name)
        {
            return () =>
            {
                // 60 * 30 = 1800 frames make the minute at 30 frames a second. If the object never
                // shows up, the swipe is still returned after them.
                for (int frame = 0; frame < 60 * 30 && !Engine.Roots().SelectMany(root => root.GetComponentsInChildren<Transform>()).Any(t => t.name == name && t.gameObject.activeInHierarchy); frame++)
                    Engine.Frame();
                Engine.Frame(); // its first frame, in sight
                return "swipe " + name;
            };
        }

        static object[] Repeat(string command, int times)
        {
            return Enumerable.Repeat<object>(command, times).ToArray();
        }

        [Fact]
        public void CoinPusherScoresPushedCoinsBuysUnpaidAndPaysTheScoreBackInTheSlot()
        {
            long coin = 0, balance = 0;
            Play("CoinPusher",
                "wait 1", (Action)(() => Assert.Contains("button Play", Screen())),
                "tap Play", "wait 1", "press ActiveZone",
                (Action)(() =>
                {
                    // One press has used one of the 30 coins a new game allows, leaving 29, which
                    // the 29 later presses use up.
                    Assert.Equal(29, Singleton<CoinManager>.Instance.Limit);
                    // The value the test expects per coin is a quarter of the max bet, rounded
                    // down, so 1000 gives 250. coin > 0 keeps the score checks from passing on
                    // zeros.
                    coin = Mathf.FloorToInt(GameContext.GameLogic.Bet.MaxBet / 4f);
                    balance = GameContext.GameLogic.Coins.Value;
                    // The three touches that follow are expected to score 2 * coin: one coin sent
                    // outside and two sent forward, with only the forward ones counting.
                    Assert.True(coin > 0);
                }),
                "touch Coin(Clone) CollectorOutside", "touch Coin(Clone) CollectorForward", "touch Coin(Clone) CollectorForward",
                (Action)(() => Assert.Equal(2 * coin, Singleton<ScoreCounter>.Instance.Score)),
                Repeat("press ActiveZone", 29), "wait 6",
                (Action)(() => Assert.Contains("button GetCoins", Screen())),
                "tap GetCoins", "wait 1", "tap Coins1", "wait 2",
                (Action)(() =>
                {
                    Assert.Contains("button Coins1", Screen());
                    // Tapping Coins1 without a completed purchase keeps the store up and adds
                    // nothing to the 0 coins left.
                    Assert.Equal(0, Singleton<CoinManager>.Instance.Limit);
                }),
                "tap MoreCoinsNoThanks", "wait 1", "tap FacebookInviteOfferDozerClose", "wait 2",
                (Action)(() =>
                {
                    Assert.Contains("button Collect", Screen());
                    Assert.Contains("number GameOverScore: " + 2 * coin, Screen());
                }),
                "tap Collect", "wait 8");

            // Back in the slot with the coins won.
            Assert.Equal(2 * coin, won);
            // Games[0]'s scene is the slot the test returns to. The balance read before the
            // minigame rises by exactly the coins won.
            Assert.Equal(GameContext.GameFlow.Games[0].Scene.Name, Application.loadedLevelName);
            Assert.Equal(balance + won, GameContext.GameLogic.Coins.Value);
            Assert.Contains("number Balance: " + (balance + won), Screen());
        }

        [Fact]
        public void CoinReplacementPutsAPooledCoinInPlaceOfEachCoinOfItsGroup()
        {
            Transform coins = null;
            Play("CoinPusher",
                (Action)(() =>
                {
                    // A group named Coins with one bare child sits where a coin should be, and
                    // CoinReplacement is pointed at it.
                    coins = new GameObject("Coins").transform;
                    Transform coin = new GameObject("Coin").transform;
                    coin.parent = coins;
                    coin.position = new Vector3(3f, 0.5f, 1f);
                    new GameObject("CoinReplacement").AddComponent<CoinReplacement>().Coins = coins;
                }),
                "wait 0.1",
                (Action)(() =>
                {
                    // Unity's == reports a destroyed object as null, which Assert.Null would not
                    // see, so this checks that the group itself was destroyed.
                    Assert.True(coins == null);
                    Assert.Contains(UnityEngine.Object.FindObjectsOfType<Coin>(), coin => coin.transform.position == new Vector3(3f, 0.5f, 1f));
                }));
        }

        [Fact]
        public void CoinPusherGameOverWithoutAnAnimationCollectsBackToTheSlot()
        {
            Play("CoinPusher",
                (Action)(() => typeof(AnimatedWinPopup).GetField("animator", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(UnityEngine.Object.FindObjectOfType<PopupWithButton>(), null)),
                "wait 1", "tap Play", "wait 1", Repeat("press ActiveZone", 30), "wait 6",
                "tap NoThanks", "wait 1", "tap FacebookInviteOfferDozerClose", "wait 2",
                (Action)(() => Assert.Contains("button Collect", Screen())),
                "tap Collect", "wait 8");

            // No coin was touched, so the collected prize is 0, not the -1 left when Hided never
            // fires.
            Assert.Equal(0L, won);
            Assert.Equal(GameContext.GameFlow.Games[0].Scene.Name, Application.loadedLevelName);
        }
    

        [Fact]
        public void FruitNinjaSlicesScoreX2DoublesABombCostsTimeUpOffersUnpaidTimeAndPaysTheResult()
        {
            long balance = 0;
            // The scores checked trace as follows. Two reds give 2. With the doubler on, one red
            // gives 2 more, for 4. The bomb, swiped twice, takes 1, for 3.
            Play("FruitNinja",
                (Action)(() => Preferences.Instance.BombPercentOne = 100), // a bomb in every wave
                "wait 1.5", SwipeWhenThere("Red(Clone)"), "wait 0.5", SwipeWhenThere("Red(Clone)"), "wait 0.5",
                (Action)(() => Assert.Equal(2, ScoreManager.Instance.GetSessions().Last().Score)),
                (Action)(() => Singleton<DoublerManager>.Instance.ActivateMode()), // as a sliced x2 does
                SwipeWhenThere("Red(Clone)"), "wait 9",
                (Action)(() => Assert.Equal(4, ScoreManager.Instance.GetSessions().Last().Score)),
                SwipeWhenThere("Bomb(Clone)"), "swipe Bomb(Clone)", "wait 0.5",
                (Action)(() => Assert.Equal(3, ScoreManager.Instance.GetSessions().Last().Score)),
                "wait 65",
                (Action)(() => Assert.Contains("label TimeLeft: 0:00", Screen())),
                "tap GetMoreTime", "wait 1", "tap Time1", "wait 2",
                (Action)(() =>
                {
                    Assert.Contains("button Time1", Screen());
                    // Time1 tapped without a completed purchase leaves the store up and the timer
                    // off.
                    Assert.False(Timer.Instance.enabled);
                }),
                "tap BuyMoreTimeNoThanks", "wait 1", "tap FacebookInviteOfferClose", "wait 2",
                (Action)(() =>
                {
                    Assert.Contains("label Score: 3 x 1", Screen());
                    Assert.Contains("number WinScore: 3", Screen());
                    // Read just before Collect so the check after the run sees only the 3 coins
                    // won.
                    balance = GameContext.GameLogic.Coins.Value;
                }),
                "tap Collect", "wait 8");

            Assert.Equal(3L, won);
            Assert.Equal(GameContext.GameFlow.Games[0].Scene.Name, Application.loadedLevelName);
            Assert.Equal(balance + 3, GameContext.GameLogic.Coins.Value);
        }
    

        [Fact]
        public void FacebookConnectOfferInTheLobbyPaysItsPrize()
        {
            string prefs = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".json");
            string played = StartUpTests.PlayWith(prefs, "wait 6", "tap FacebookConnectAccept", "wait 3", "tap FacebookConnectedClose", "wait 6", "quit");
            // The lobby is the last screen printed.
            string lobby = played.Substring(played.LastIndexOf("== ", StringComparison.Ordinal));

            Assert.Contains("label FacebookConnectPrize: 400", played);
            Assert.Contains("label FacebookConnectedPrize: 400", played);
            // 2400 is the 2000 of a new profile plus the 400 prize.
            Assert.Contains("number CoinsOdometer: 2400", lobby);

            // Signed in still after a restart: the prize is not paid again.
            string again = StartUpTests.PlayWith(prefs, "wait 6", "wait 6", "quit");
            // The second run on the same prefs file never shows the prize popup and keeps the
            // balance.
            Assert.DoesNotContain("FacebookConnectedPrize", again);
            Assert.Contains("number CoinsOdometer: 2400", again.Substring(again.LastIndexOf("== ", StringComparison.Ordinal)));
        }

        [Fact]
        public void InviteOffersOutOfCoinsAndTimeUpPayTheirPrizes()
        {
            // Three friend ids for the invite flow. The variable is cleared in finally so other
            // tests see no friends.
            Environment.SetEnvironmentVariable("PROGRAM_FACEBOOK_FRIENDS", "101,102,103");
            try
            {
                // Out of coins, no thanks: sign-in (20) and three friends (5 each) give 35 coins to drop.
                Play("CoinPusher", "wait 1", "tap Play", "wait 1", Repeat("press ActiveZone", 30), "wait 6",
                    "tap NoThanks", "wait 1", "tap FacebookInviteOfferDozerAccept", "wait 2",
                    (Action)(() => Assert.Contains("label FacebookInvitedText: 3 FRIENDS INVITED", Screen())),
                    "tap FacebookInvitedClose", "wait 2");
                Assert.Equal(35, Singleton<CoinManager>.Instance.Limit);

                // Time up, no thanks: sign-in (180 s) and three friends (60 s each) give six more minutes.
                Play("FruitNinja", "wait 65", "tap NoThanks", "wait 1", "tap FacebookInviteOfferAccept", "wait 2", "tap FacebookInvitedClose", "wait 2");
                Assert.True(Timer.Instance.enabled);
                // Only the prefix 5:5 is checked, since the six minutes have run a few seconds
                // down during the waits, as in 5:58.
                Assert.Contains("label TimeLeft: 5:5", Screen());
            }
            finally
            {
                Environment.SetEnvironmentVariable("PROGRAM_FACEBOOK_FRIENDS", null);
            }
        }
    }
}

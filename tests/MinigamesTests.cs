/*
 * Plays Mythic Maiden from a fresh profile into the double-up and the advertiser's bonus games,
 * the wheel and the cards in plain and ad mode, checking the scene loaded, labels and the coin
 * balance. Play sets up the profile and marks chosen minigames as played, so the advertiser's next
 * bonus game is the one left. It then takes the fixed path from the start to the slot before the
 * test's steps. Helpers fix outcomes through private fields by reflection. Guess swaps the
 * doubler's random source, AdvertiserDue zeroes the advertiser counter, and AdModeWith sets the
 * ad-mode game list and distribution. roller_win.txt is deleted before and after each test.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using DoubleGame;
using UnityEngine;
using Xunit;

namespace Program.Tests
{
    /// <summary>The double-up and the bonus minigames, reached from a slot game through the player's commands.</summary>
    public class MinigamesTests : IDisposable
    {
        /// <summary>
        /// Deleted by the constructor and by Dispose, which xUnit calls around each test, so no
        /// test starts with one left by another.
        /// </summary>
        static readonly string RollerWin = Path.Combine(AppContext.BaseDirectory, "Resources", "config", "roller_win.txt");

        /// <summary>A big win: four tens on the middle line.</summary>
        static readonly string[] BigWin = { "4,5,6,7,8", "10,10,10,10,3", "5,6,7,8,4" };

        readonly StringWriter screen = new StringWriter();

        public MinigamesTests()
        {
            File.Delete(RollerWin);
        }

        public void Dispose()
        {
            File.Delete(RollerWin);
            // Cleared so later tests do not see a PROGRAM_SLIB value set while this one ran.
            Environment.SetEnvironmentVariable("PROGRAM_SLIB", null);
        }

        /// <summary>A coin toss that lands as guessed, or not.</summary>
        class Toss : System.Random
        {
            readonly double value;

            public Toss(bool right)
            {
                // NextDouble gives 0 for a right guess and 1 for a wrong one on every call. Only
                // NextDouble is overridden.
                value = right ? 0 : 1;
            }

            public override double NextDouble()
            {
                return value;
            }
        }

        static GameLogicWrapper Logic
        {
            get { return GameContext.GameLogic; }
        }

        static object Field(object target, string name)
        {
            // With these flags GetField finds private fields declared on the runtime type, not
            // ones declared only on a base class.
            return target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(target);
        }

        static string Text(string name)
        {
            // First throws if no loaded label has that name.
            return UnityEngine.Object.FindObjectsOfType<UILabel>().First(label => label.name == name).text;
        }

        /// <summary>From a fresh profile (with these minigames already played): the start, the lobby, then Mythic Maiden; then the steps.</summary>
        void Play(string[] playedGames, params object[] steps)
        {
            Environment.SetEnvironmentVariable("PROGRAM_PREFS", Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".json"));
            PlayerPrefs.Reload();
            GameContext.GameLogic = null;
            // A static keeps its value across tests in one process, so it is set back to false for
            // each fresh profile.
            typeof(NotificationController).GetField("wasShown", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, false);
            // For CoinPusher, FruitNinja and CardsOfFate this stores
            // ["CoinPusher","FruitNinja","CardsOfFate"].
            PersistenceManager.SetString("PlayedGamesCoins", "[\"" + string.Join("\",\"", playedGames) + "\"]");
            // This fixed path closes the startup popups in the lobby and opens Mythic Maiden
            // before any step of the test.
            var start = new object[] { "wait 6", "tap BonusOk", "wait 4", "tap FacebookConnectClose", "tap TryNewSlotClose", "wait 2", "tap MythicMaiden", "wait 4" };
            global::Player.Player.Run(new SlotTests.Script(start.Concat(steps)), screen);
        }

        /// <summary>The next coin toss of the double-up lands as guessed, or not.</summary>
        static Action Guess(bool right)
        {
            return () =>
            {
                object doubler = Field(UnityEngine.Object.FindObjectOfType<DoubleGameController>(), "doubler");
                // Must run once the Doubler scene is loaded, as it looks up its controller. The
                // toss then returns the same value each time until it is replaced.
                doubler.GetType().GetField("random", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(doubler, new Toss(right));
            };
        }

        [Fact]
        public void J10_DoubleUpAfterAWinARightGuessDoublesAWrongOneLosesBackToTheSlotWithTheCoins()
        {
            // One forced big win for each of the two spins below.
            SlotTests.ForceSpins(BigWin, BigWin);
            long win = 0, balance = 0;
            // Read after each spin, so balance already holds that spin's win.
            Action spun = () =>
            {
                win = Logic.Coins.CurrentWin;
                balance = Logic.Coins.Value;
                Assert.True(win > 0);
            };
            Play(new string[0], "wait 1", "tap Spin", "wait 15", spun, "tap Double", "wait 3",
                () =>
                {
                    Assert.Equal("Doubler", Application.loadedLevelName);
                    Assert.Equal(win.ToString(), Text("Win"));
                    Assert.Equal("2x", Text("Multiplier"));
                },
                Guess(true), "tap Heads", "wait 3",
                () =>
                {
                    Assert.Equal((2 * win).ToString(), Text("Win"));
                    Assert.Equal("4x", Text("Multiplier"));
                },
                "tap GetCoins", "wait 3",
                () =>
                {
                    Assert.Equal("MythicMaiden", Application.loadedLevelName);
                    // Taking the doubled 2 * win adds win to a balance that already held win. The
                    // lost toss later takes the win back, giving balance - win.
                    Assert.Equal(balance + win, Logic.Coins.Value);
                    Assert.Equal((2 * win).ToString(), Text("Win"));
                },
                "tap Spin", "wait 15", spun, "tap Double", "wait 3", Guess(false), "tap Tails", "wait 8",
                () =>
                {
                    Assert.Equal("MythicMaiden", Application.loadedLevelName);
                    Assert.Equal(balance - win, Logic.Coins.Value);
                    Assert.Equal("0", Text("Win"));
                },
                "quit");
            Assert.Contains("== Doubler", screen.ToString());
        }

        /// <summary>The advertiser is due: the next spin stops on it and leads to a bonus game with coins.</summary>
        internal static void AdvertiserDue()
        {
            object manager = typeof(GameLogicWrapper).GetField("manager", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(Logic);
            // Reaches GameLogicWrapper's private manager. This must run as a step after the slot
            // is up, since Play clears GameContext.GameLogic.
            manager.GetType().GetField("advertiser_turn", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(manager, 0);
        }

        [Fact]
        public void J11_TheWheelSpinsAndPaysItsPrize()
        {
            long balance = 0, maxBet = 0;
            Play(new[] { "CoinPusher", "FruitNinja", "CardsOfFate" }, "wait 1", AdvertiserDue, "tap Spin", "wait 20",
                () =>
                {
                    Assert.Equal("WheelOfFortune", Application.loadedLevelName);
                    balance = Logic.Coins.Value;
                    maxBet = Logic.Bet.MaxBet;
                    // MegaBonus shows 8 times the max bet, the largest of the prizes checked
                    // below.
                    Assert.Equal((maxBet * 8).ToString(), Text("MegaBonus"));
                },
                "tap Spin", "wait 40",
                () =>
                {
                    Assert.Equal("MythicMaiden", Application.loadedLevelName);
                    long prize = Logic.Coins.Value - balance;
                    // Multiplying before dividing keeps halves exact for even bets: MaxBet 100
                    // gives 150, 200, 250, 300, 350, 400 or 800.
                    Assert.Contains(prize, new[] { maxBet * 3 / 2, maxBet * 2, maxBet * 5 / 2, maxBet * 3, maxBet * 7 / 2, maxBet * 4, maxBet * 8 });
                },
                "quit");
        }

        [Fact]
        public void J12_ACardPickedPaysItsCoins()
        {
            long balance = 0, maxBet = 0;
            Play(new[] { "CoinPusher", "FruitNinja", "WheelOfFortune" }, "wait 1", AdvertiserDue, "tap Spin", "wait 20",
                () =>
                {
                    Assert.Equal("CardsOfFate", Application.loadedLevelName);
                    // Searches all screens so far: no Ok button appears before a card is picked.
                    Assert.DoesNotContain("button Ok", screen.ToString());
                    balance = Logic.Coins.Value;
                    maxBet = Logic.Bet.MaxBet;
                },
                "tap Card3", "wait 3", "tap Ok", "wait 5",
                () =>
                {
                    Assert.Equal("MythicMaiden", Application.loadedLevelName);
                    long prize = Logic.Coins.Value - balance;
                    // One of three amounts, such as 300, 350 or 400 for MaxBet 100, and the label
                    // shows that same amount.
                    Assert.Contains(prize, new[] { maxBet * 3, maxBet * 7 / 2, maxBet * 4 });
                    Assert.Contains("label CoinsBonus: Bonus " + prize, screen.ToString());
                },
                "quit");
        }

        /// <summary>
        /// The ad-mode popup accepted; the advertiser's next bonus game is this one (the other played), with the ad
        /// (in ad mode 8 advertisers in 10 show one).
        /// </summary>
        static object[] AdModeWith(string minigame)
        {
            Action played = () =>
            {
                // Only the other of the two games is marked as played in ad mode, so the
                // advertiser's next bonus game is the one asked for.
                typeof(MinigamesManager).GetField("playedGamesAd", BindingFlags.Instance | BindingFlags.NonPublic)
                    .SetValue(MinigamesManager.Instance, new[] { "WheelOfFortune", "CardsOfFate" }.Where(game => game != minigame).ToList());
                ((GameLogic.GameManager)Field(Logic, "manager")).setUserDistribAdvertiseOrCoins(1);
            };
            // The popup is accepted before played runs, and AdvertiserDue comes right before the
            // spin that should land on the advertiser.
            return new object[] { "wait 1", "tap AdModeButton", "wait 1", "tap AdModeOk", "wait 2", played, AdvertiserDue, "tap Spin", "wait 20" };
        }

        [Fact]
        public void J20_InAdModeTheCardShowsThePromotedGameUntilItsClockEndsWithNothingPaid()
        {
            SlotTests.PromotedGame();
            long balance = 0;
            Play(new string[0], AdModeWith("CardsOfFate"),
                () =>
                {
                    Assert.Equal("CardsOfFate", Application.loadedLevelName);
                    balance = Logic.Coins.Value;
                },
                "tap Card3", "wait 3",
                () =>
                {
                    Assert.Equal("Promoted Slots", Text("GameName"));
                    // 3:00 is 180 seconds. After 100 more seconds it reads 1:20. After 85 more,
                    // 185 in all, the clock has ended and play is back in the slot with the
                    // balance unchanged.
                    Assert.Equal("3:00", Text("ClockTime"));
                },
                "wait 100",
                () => Assert.Equal("1:20", Text("ClockTime")),
                "wait 85",
                () =>
                {
                    Assert.Equal("MythicMaiden", Application.loadedLevelName);
                    Assert.Equal(balance, Logic.Coins.Value);
                },
                "quit");
        }

        [Fact]
        public void J20_InAdModeTheWheelsPromotedGameInstallsOnATapRightAfterItComesUp()
        {
            SlotTests.PromotedGame();
            Func<bool> popupUp = () => UnityEngine.Object.FindObjectsOfType<UIButton>().Any(button => button.name == "WheelTryNewSlotInstall");
            // Each of the 1000 steps checks again. While the install button is missing, it returns
            // a 0.01 second wait, about 10 seconds at most in all. Once the button is there, it
            // returns null instead of a wait, so the tap comes right after the popup.
            Play(new string[0], AdModeWith("WheelOfFortune"), "tap Spin",
                Enumerable.Repeat<object>(new Func<string>(() => popupUp() ? null : "wait 0.01"), 1000).ToArray(),
                "tap WheelTryNewSlotInstall", "wait 5",
                () => Assert.Equal("MythicMaiden", Application.loadedLevelName),
                "quit");
        }
    }
}

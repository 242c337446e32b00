/*
 * Each test plays the game through its player program: the steps are command strings, actions to
 * run between commands, and Func<string> steps that may or may not produce a command. Script
 * flattens them and hands them to Player.Run one line at a time. Before a run, static helpers
 * prepare the files and settings the game reads: ForceSpins writes the forced grids to
 * roller_win.txt, PromotedGame writes a JSON file and points PROGRAM_SLIB at it, and EditProfile
 * rewrites the encrypted saved profile. Play resets preferences, the game logic and a static
 * notification flag, and Dispose removes the spin file and the environment variables. Assertions
 * read the game through Logic, Game and scene lookups, while screen keeps the printed output for
 * checks and failure messages.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using GameLogic;
using Slots.GameFlow;
using UnityEngine;
using Xunit;

namespace Program.Tests
{
    /// <summary>The slot's jobs, driven through the player's commands in a game scene.</summary>
    public class SlotTests : IDisposable
    {
        /// <summary>
        /// ForceSpins writes this file and Dispose deletes it after every test, so forced grids
        /// from one test never reach the next test.
        /// </summary>
        static readonly string RollerWin = Path.Combine(AppContext.BaseDirectory, "Resources", "config", "roller_win.txt");

        /// <summary>The player's input: commands, with the test's own steps run between them.</summary>
        internal class Script : TextReader
        {
            /// <summary>
            /// Each item is a command string, an Action or a Func&lt;string&gt;. Any other object
            /// reaches the string cast in ReadLine and throws InvalidCastException there.
            /// </summary>
            readonly Queue<object> steps;

            public Script(IEnumerable<object> steps)
            {
                // The Queue constructor enumerates the lazy Flatten iterator completely, so every
                // nesting level is expanded once, here, in order.
                this.steps = new Queue<object>(Flatten(steps));
            }

            /// <summary>
            /// Arrays are expanded recursively and in place, so Play(OpenGame(...), "wait 1")
            /// yields OpenGame's steps followed by "wait 1". Array covariance makes a string[]
            /// match object[] as well, so it would also be expanded.
            /// </summary>
            static IEnumerable<object> Flatten(IEnumerable<object> steps)
            {
                foreach (object step in steps)
                {
                    if (step is object[] group)
                    {
                        foreach (object each in Flatten(group))
                            yield return each;
                    }
                    else
                        yield return step;
                }
            }

            /// <summary>
            /// Returns the next command line. Actions run and are skipped. A Func&lt;string&gt; is
            /// called, and its line is returned unless it is null, in which case the loop goes on.
            /// For example, LevelNext returns null once the level popup has closed, so that step
            /// uses no input line.
            /// </summary>
            public override string ReadLine()
            {
                while (steps.Count > 0)
                {
                    object step = steps.Dequeue();
                    // The action runs when the previous line has already been handed out and
                    // before the next one is, so it sees whatever state the previous command left.
                    if (step is Action action)
                        action();
                    else if (step is Func<string> command)
                    {
                        string line = command();
                        if (line != null)
                            return line;
                    }
                    else
                        return (string)step;
                }
                // Following the TextReader convention, null marks the end of input once every step
                // has been used.
                return null;
            }
        }

        /// <summary>
        /// Collects the printed output of every Play call in the test, and is shared between them:
        /// J17 runs Play twice into the same writer. Assertions search it for lines such as "number
        /// BigWinCoins:".
        /// </summary>
        readonly StringWriter screen = new StringWriter();

        /// <summary>
        /// xUnit calls Dispose after each test on that test's instance. File.Delete does not throw
        /// when the file is missing, so tests that never force spins are fine here.
        /// </summary>
        public void Dispose()
        {
            File.Delete(RollerWin);
            Environment.SetEnvironmentVariable("PROGRAM_SLIB", null);
            Environment.SetEnvironmentVariable("PROGRAM_FACEBOOK_FRIENDS", null);
        }

        /// <summary>What the native layer's server sends: the promoted game with its pictures (which makes the ads ready), and these remote settings.</summary>
        internal static void PromotedGame(string additionalConfig = null)
        {
            // A Guid name gives every call its own file. The same file serves both the icon and
            // the splash URL below.
            string picture = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".png");
            // Writes these four bytes as the whole content of the picture file.
            File.WriteAllBytes(picture, new byte[] { 137, 80, 78, 71 });
            string slib = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".json");
            // The JSON is built by concatenation. The GetAdditionalConfig member is present only
            // when additionalConfig is given, and it is inserted raw, so it must already be a JSON
            // value such as { "mode": "ads" }.
            File.WriteAllText(slib, "{ \"GetAdditionalSyncInfo\": { \"name\": \"Promoted Slots\", \"icon\": \"file://" + picture + "\", \"splash\": \"file://" + picture + "\" }"
                + (additionalConfig == null ? "" : ", \"GetAdditionalConfig\": " + additionalConfig) + " }");
            // Dispose clears this variable again, so the promoted game only exists for the test
            // that asked for it.
            Environment.SetEnvironmentVariable("PROGRAM_SLIB", slib);
        }

        /// <summary>Forces the game's next spins, one grid each (rows top first); later spins are random.</summary>
        internal static void ForceSpins(params string[][] grids)
        {
            // Each grid becomes one line made of a fixed prefix, a "|" and then col,row,symbol
            // triples, taken from each row string as Util.a_intval3 splits it, with the item index
            // used as the column. If row 1 yields 9,9,9,1,3, that row adds
            // 0,1,9,1,1,9,2,1,9,3,1,1,4,1,3.
            var lines = grids.Select(rows => "0,0,0,0,0|" + string.Join(",", rows.SelectMany((r, row) => Util.a_intval3(r).Select((sym, col) => col + "," + row + "," + sym))));
            // The forced lines are followed by fifty empty lines, each ending in \r\n. According
            // to the summary, spins after the forced ones are random.
            File.WriteAllText(RollerWin, string.Concat(lines.Concat(Enumerable.Repeat("", 50)).Select(l => l + "\r\n")));
        }

        /// <summary>Runs the player from a fresh profile through these steps: command strings and actions between them.</summary>
        void Play(params object[] steps)
        {
            // Points PROGRAM_PREFS at a new temp file name and reloads PlayerPrefs. Each Play call
            // in a test therefore starts from its own preferences file.
            Environment.SetEnvironmentVariable("PROGRAM_PREFS", Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".json"));
            PlayerPrefs.Reload();
            // A null GameLogic is built again from the profile the next time it is needed, as
            // EditProfile's summary also relies on.
            GameContext.GameLogic = null;
            // The private static flag outlives a run in the same process, so it is reset through
            // reflection. If the field is not found, GetField returns null and SetValue throws
            // NullReferenceException.
            typeof(NotificationController).GetField("wasShown", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, false);
            try
            {
                // global:: makes the lookup start at the root namespace, which keeps Player.Player
                // from being resolved inside Program.Tests.
                global::Player.Player.Run(new Script(steps), screen);
            }
            catch (Exception e)
            {
                // On failure, the exception is rethrown with the last 80 lines of output added and
                // the original kept as the inner exception.
                string[] lines = screen.ToString().Split('\n');
                // Math.Max keeps Skip from going below zero. With 200 lines it skips 120; with 30
                // lines it skips none.
                throw new Exception(e.Message + "\nLast screens:\n" + string.Join("\n", lines.Skip(Math.Max(0, lines.Length - 80))), e);
            }
        }

        /// <summary>Experience at the start of each level, from level 1.</summary>
        static readonly long[] LevelStart = { 0, 100, 300, 650, 1200, 2000, 3100 };

        /// <summary>
        /// From the start to the lobby, its start-up bonus taken, then the game's portal tapped; a
        /// game the first level keeps shut opens after the saved experience reaches its level.
        /// </summary>
        static object[] OpenGame(string scene)
        {
            // The lobby needs six seconds before its start-up bonus dialog can be confirmed. Two
            // more seconds let the dialog close.
            var steps = new List<object> { "wait 6", "tap BonusOk", "wait 2" };
            // This is a Func so the unlock check runs only when it is reached, after the lobby has
            // loaded and the bonus has been taken. It adds an input line only when the game is
            // still locked.
            steps.Add((Func<string>)(() =>
            {
                // First throws InvalidOperationException when no game's scene has this name.
                int unlock = GameContext.GameFlow.Games.First(game => game.Scene.Name == scene).Level;
                // Returning null lets the Script move on to the tap without using any line.
                if (unlock <= Logic.Diamonds.CurrentLevel)
                    return null;
                // The experience for level L is LevelStart[L - 1], so unlock level 2 writes
                // exp=100 and level 3 writes 300. A level below 1 or above 7 is outside the array
                // and throws.
                EditProfile("exp", LevelStart[unlock - 1]);
                // Reloading the lobby makes it read the edited profile. The "wait 4" returned
                // below is the line this step sends to the player.
                ScenesManager.Instance.LoadScene("Lobby1", true);
                return "wait 4";
            }));
            steps.Add("tap " + scene);
            steps.Add("wait 3");
            // Checked after three seconds: the portal tap must have loaded the scene named after
            // the game.
            steps.Add((Action)(() => Assert.Equal(scene, Application.loadedLevelName)));
            return steps.ToArray();
        }

        /// <summary>
        /// The UI bridge of the game scene. It is null when no game scene is loaded, which J18
        /// checks after returning to the lobby.
        /// </summary>
        static UIBridge Game
        {
            get { return UIBridge.Instance; }
        }

        /// <summary>
        /// GameContext.GameLogic is read again on every access, so it picks up the logic rebuilt
        /// after Play or EditProfile set it to null.
        /// </summary>
        static GameLogicWrapper Logic
        {
            get { return GameContext.GameLogic; }
        }

        static long Balance
        {
            // Reads the target value of the coins Odometer instead of Logic.Coins. Comparing the
            // two checks that the display agrees with the logic.
            get { return Game.coinsController.GetComponentInChildren<Odometer>().TargetValue; }
        }

        /// <summary>
        /// Grids are given top row first. Tests use this one as a filler spin after the spin they
        /// are checking.
        /// </summary>
        static readonly string[] Blank = { "3,4,5,6,7", "3,4,5,6,7", "3,4,5,6,7" };
        /// <summary>
        /// Its middle row starts with three 9s. J4 asserts that this grid pays a bet-line win.
        /// </summary>
        static readonly string[] NinesWin = { "4,5,6,7,8", "9,9,9,1,3", "5,6,7,8,4" };
        /// <summary>
        /// J4's skip test asserts that this grid gives more than one simple winning line.
        /// </summary>
        static readonly string[] ManyLines = { "3,3,3,4,5", "3,3,3,6,7", "4,5,6,7,8" };

        /// <summary>The reels show the spin's result: the card of each symbol on its cell.</summary>
        static void AssertReelsShow(SpinResult result)
        {
            // Checks all 5 columns by 3 rows. The visible card must use the prefab named "Card"
            // followed by the symbol, so symbol 9 expects "Card9".
            SlotsController slots = UnityEngine.Object.FindObjectOfType<SlotsController>();
            for (int col = 0; col < 5; col++)
                for (int row = 0; row < 3; row++)
                    Assert.Equal("Card" + result.Columns[col].Rows[row], slots.columns[col].GetVisibleCardByIndex(row).Prefab.name);
        }

        [Theory]
        [InlineData("MythicMaiden", GameLogicList.glMythicMaiden)]
        [InlineData("Angler", GameLogicList.glAngler)]
        [InlineData("Starburst", GameLogicList.glStarburst)]
        [InlineData("JackHammer", GameLogicList.glJackHammer)]
        public void J4_SpinChargesTheBetShowsTheResultAndPaysIt(string scene, GameLogicList mechanic)
        {
            // The first spin in this game is forced to NinesWin, so its win is known to be
            // positive.
            ForceSpins(NinesWin);
            long before = 0, bet = 0;
            Play(OpenGame(scene), "wait 1",
                () =>
                {
                    // The loaded scene must have picked the game logic given in the InlineData
                    // row.
                    Assert.Equal(mechanic, Logic.CurrentGameLogic);
                    before = Logic.Coins.Value;
                    bet = Logic.Bet.Value;
                    // Before any spin, the displayed balance equals the logic's coins, and the bet
                    // label shows the logic's bet.
                    Assert.Equal(before, Balance);
                    Assert.Equal(bet.ToString(), Game.betController.transform.Find("BetValue").GetComponent<UILabel>().text);
                },
                "tap Spin", "wait 0.5",
                () => Assert.Equal(before - bet, Logic.Coins.Value),
                "wait 10",
                () =>
                {
                    SpinResult result = Logic.SpinResult;
                    // Only bet-line wins are added up, and the balance is expected to rise by
                    // exactly that sum.
                    long win = result.TotalWin.Where(w => w.type == GameTypeWin.wtBetline).Sum(w => w.value);
                    Assert.True(win > 0);
                    AssertReelsShow(result);
                    // After the ten-second presentation, the display has caught up: the starting
                    // coins, minus the bet charged half a second after the tap, plus the win.
                    Assert.Equal(before - bet + win, Balance);
                    Assert.Equal(win.ToString(), Game.coinsController.transform.Find("Win").GetComponent<UILabel>().text);
                    Assert.True(Game.spinButtonController.IsButtonEnable);
                },
                "quit");
            // Player.Run prints a header line "== " followed by the scene name, and it must be in
            // the output.
            Assert.Contains("== " + scene, screen.ToString());
        }

        [Fact]
        public void J4_SpinPressDuringThePresentationSkipsIt()
        {
            // The second spin is a Blank filler, so the press that skips the presentation starts a
            // quiet spin.
            ForceSpins(ManyLines, Blank);
            int turn = 0;
            Play(OpenGame("MythicMaiden"), "wait 1", "tap Spin", "wait 3",
                () =>
                {
                    turn = Logic.Turn;
                    Assert.True(Logic.SpinResult.AllSimpleLines.Count > 1);
                    // Three seconds after the tap, at least one Line is still in use, so the
                    // presentation is running.
                    Assert.Contains(UnityEngine.Object.FindObjectsOfType<Line>(), line => !line.FreeToUse);
                },
                "tap Spin", "wait 1",
                () =>
                {
                    // The second press has started exactly one more turn and released every Line
                    // within a second.
                    Assert.Equal(turn + 1, Logic.Turn);
                    Assert.DoesNotContain(UnityEngine.Object.FindObjectsOfType<Line>(), line => !line.FreeToUse);
                },
                "quit");
        }

        [Fact]
        public void J4_CardsThatAWinAnimatedAnimateAgainWhenTheReelsReuseThem()
        {
            // Eight copies of the same winning grid, so the reels reuse the cards that the last
            // win animated.
            ForceSpins(Enumerable.Repeat(new[] { "3,3,3,2,5", "3,3,3,2,7", "4,5,2,7,8" }, 8).ToArray());
            var steps = new List<object> { OpenGame("MythicMaiden"), "wait 1" };
            // After each spin, every card flagged Animated must have its TweenScale enabled again.
            for (int i = 0; i < 8; i++)
                steps.AddRange(new object[] { "tap Spin", "wait 3", (Action)(() => Assert.All(
                    Engine.Roots().SelectMany(root => root.GetComponentsInChildren<Card>()).Where(card => card.Animated),
                    card => Assert.True(card.GetComponent<TweenScale>().enabled))) });
            steps.Add("quit");
            Play(steps.ToArray());
        }

        [Fact]
        public void J4_TooFewCoinsOpensTheOutOfCoinsOffer()
        {
            // Adding the negative of the balance sets the coins to zero.
            Play(OpenGame("MythicMaiden"), "wait 1",
                () => Logic.Coins.Add(-Logic.Coins.Value),
                "tap Spin", "wait 1",
                () =>
                {
                    // The turn count stays at 0 because the spin never started. The button stays
                    // usable once the offer opens.
                    Assert.Equal(0, Logic.Turn);
                    Assert.True(PopupsManager.Instance.outOfCoinsPopupFirstTime.IsShowing);
                    Assert.True(Game.spinButtonController.IsButtonEnable);
                },
                "quit");
        }

        /// <summary>
        /// The first path segment is matched against root object names, and the rest goes to
        /// Transform.Find. For "UI Root/Game/Diamonds/ProgressBar", the root is "UI Root" and the
        /// search is for "Game/Diamonds/ProgressBar". A matching root without that child falls
        /// through to the next root. Null is returned when nothing matches.
        /// </summary>
        static T Find<T>(string path) where T : Component
        {
            foreach (GameObject root in Engine.Roots())
            {
                Transform found = root.name == path.Split('/')[0] ? (path.Contains('/') ? root.transform.Find(path.Substring(path.IndexOf('/') + 1)) : root.transform) : null;
                if (found != null)
                    return found.GetComponent<T>();
            }
            return null;
        }

        static string Text(string objectName)
        {
            // Inactive labels are searched too. The first label with that name in root order wins,
            // and First throws when no label has the name.
            return Engine.Roots().SelectMany(root => root.GetComponentsInChildren<UILabel>(true)).First(label => label.name == objectName).text;
        }

        static Effect[] ShownEffects<T>() where T : Effect
        {
            // An effect counts as shown only when it is in use (not FreeToUse) and active in the
            // hierarchy. ToArray<Effect> converts the result to the base type.
            return UnityEngine.Object.FindObjectsOfType<T>().Where(effect => !effect.FreeToUse && effect.gameObject.activeInHierarchy).ToArray<Effect>();
        }

        [Fact]
        public void J6_NextAndPreviousBetWithinTheLevelShowTheBetPopup()
        {
            GameObject betPopupView = null;
            long coins = 0;
            Play(OpenGame("MythicMaiden"), "wait 1",
                () =>
                {
                    // A fresh profile starts at a bet of 10, and the bet popup view starts hidden.
                    Assert.Equal("10", Text("BetValue"));
                    betPopupView = PopupsManager.Instance.inGamePopups.betPopup.transform.GetChild(0).gameObject;
                    Assert.False(betPopupView.activeSelf);
                },
                "tap NextBet",
                () =>
                {
                    Assert.Equal(20, Logic.Bet.Value);
                    Assert.Equal("20", Text("BetValue"));
                    Assert.True(betPopupView.activeSelf);
                    Assert.Equal("20", Text("BetChangedBet"));
                    Assert.Equal(StringUtility.FormatWithMetricPrefix(Logic.Bet.CrystalPrice), Text("BetChangedCrystals"));
                    // One step up, at 20, is the last bet this level allows, so the next NextBet
                    // leaves the label at "20".
                    Assert.False(Logic.Bet.IsAllowNextBetLevel);
                },
                "tap NextBet",
                () => Assert.Equal("20", Text("BetValue")),
                "wait 2",
                () => Assert.False(betPopupView.activeSelf),
                "tap PrevBet",
                () =>
                {
                    // PrevBet moves back to 10, and a second PrevBet stays at 10, the lowest bet
                    // here. The spin then charges 10.
                    Assert.Equal(10, Logic.Bet.Value);
                    Assert.Equal("10", Text("BetValue"));
                    Assert.Equal("10", Text("BetChangedBet"));
                },
                "tap PrevBet",
                () =>
                {
                    Assert.Equal(10, Logic.Bet.Value);
                    coins = Logic.Coins.Value;
                },
                "tap Spin", "wait 1",
                () => Assert.Equal(coins - 10, Logic.Coins.Value),
                "quit");
        }

        [Fact]
        public void J5_AnglerWildsStayFrozenOnTheirCell()
        {
            // The middle row puts symbol 1 in column 2, row 1. The three Blank spins that follow
            // leave it as the only special cell.
            ForceSpins(new[] { "4,5,6,7,8", "3,4,1,6,7", "5,6,7,8,4" }, Blank, Blank, Blank);
            Play(OpenGame("Angler"), "wait 1", "tap Spin", "wait 3",
                () => Assert.False(Game.spinButtonController.IsButtonEnable),
                "wait 3",
                () =>
                {
                    // Six seconds after the tap, the freeze line holds the cell at column 2, row
                    // 1, with one Angler effect shown.
                    Assert.Contains(Logic.SpinResult.FreezeLine.cells, cell => cell.col == 2 && cell.row == 1);
                    Assert.Single(ShownEffects<AnimationAnglerEffect>());
                },
                "tap Spin", "wait 6",
                () =>
                {
                    // On the next, Blank spin, that cell still shows symbol 1 in both the logic
                    // and the reels.
                    Assert.Equal(1, Logic.SpinResult.Columns[2].Rows[1]);
                    AssertReelsShow(Logic.SpinResult);
                    Assert.Single(ShownEffects<AnimationAnglerEffect>());
                },
                "tap Spin", "wait 6", "tap Spin", "wait 6",
                () =>
                {
                    // Two spins later, the freeze line and its effect are gone.
                    Assert.Null(Logic.SpinResult.FreezeLine);
                    Assert.Empty(ShownEffects<AnimationAnglerEffect>());
                },
                "quit");
        }

        [Fact]
        public void J5_StarburstWildExpandsAndRespins()
        {
            // Symbol 1 lands in column 2, row 1. The two Blank grids serve the respin and the spin
            // after it.
            ForceSpins(new[] { "4,5,6,7,8", "3,4,1,6,7", "5,6,7,8,4" }, Blank, Blank);
            long coins = 0;
            Play(OpenGame("Starburst"), "wait 1", "tap Spin", "wait 6",
                () =>
                {
                    // All three cells of column 2 are in the freeze line, so the wild has
                    // expanded. The column is disabled and the next mode is free spin.
                    Assert.Equal(3, Logic.SpinResult.FreezeLine.cells.Count(cell => cell.col == 2));
                    Assert.Single(ShownEffects<AnimationEffect>());
                    Assert.False(UnityEngine.Object.FindObjectOfType<SlotsController>().columns[2].IsEnabled);
                    Assert.Equal(GameState.gsFreespin, Logic.NextGameMode);
                    coins = Logic.Coins.Value;
                },
                "tap Spin", "wait 6",
                () =>
                {
                    Assert.Equal(GameState.gsFreespin, Logic.GameMode);
                    Assert.Equal(new[] { 1, 1, 1 }, Logic.SpinResult.Columns[2].Rows);
                    // The respin charges no bet: the coins grow by exactly its bet-line win, and
                    // column 2 holds 1 in every row.
                    Assert.Equal(coins + Logic.SpinResult.TotalWin.Where(w => w.type == GameTypeWin.wtBetline).Sum(w => w.value), Logic.Coins.Value);
                },
                "tap Spin", "wait 6",
                () =>
                {
                    // The spin after the respin removes the effect and re-enables the column.
                    Assert.Empty(ShownEffects<AnimationEffect>());
                    Assert.True(UnityEngine.Object.FindObjectOfType<SlotsController>().columns[2].IsEnabled);
                },
                "quit");
        }

        static AnimatedWinPopup Splash(string name)
        {
            // The splashes are children of the win popup, looked up by name. A missing name makes
            // Find return null, and GetComponent then throws.
            return PopupsManager.Instance.inGamePopups.winPopup.transform.Find(name).GetComponent<AnimatedWinPopup>();
        }

        [Fact]
        public void J7_FreeSpinsInSpinsLeftAndOutWithTheirTotal()
        {
            // Symbol 0 sits on the diagonal cells (0,0), (1,1) and (2,2) of this grid.
            string[] scatters = { "0,4,5,6,7", "3,0,5,6,7", "3,4,0,6,7" };
            // Forced spins, in order: the triggering spin, ManyLines as the first free spin, seven
            // Blank free spins, and a final Blank for the paid spin after the free spins.
            var grids = new List<string[]> { scatters, ManyLines };
            grids.AddRange(Enumerable.Repeat(Blank, 7));
            grids.Add(Blank);
            ForceSpins(grids.ToArray());
            var shown = new List<string>();
            long coins = 0, total = 0;
            var steps = new List<object>
            {
                OpenGame("MythicMaiden"), "wait 1",
                (Action)(() =>
                {
                    // The Hided handlers record which splashes closed and in what order. The outro
                    // records SubTotalWin at the moment it hides.
                    Splash("FreeSpins").Hided += () => shown.Add("intro");
                    Splash("FreeSpinsWon").Hided += () => shown.Add("outro " + Logic.SubTotalWin);
                }),
                "tap Spin", "wait 8",
                (Action)(() =>
                {
                    Assert.Equal(new[] { "intro" }, shown);
                    // The trigger grants 8 free spins, and the spins-left label shows 8.
                    Assert.Equal(8, Logic.FreeSpinsCount);
                    Assert.Equal("8", Text("SpinsLeftSpins"));
                    coins = Logic.Coins.Value;
                })
            };
            for (int spin = 1; spin <= 8; spin++)
            {
                // left is declared inside the loop, so each lambda keeps its own value. Spin 1
                // expects 7 left and spin 8 expects 0.
                int left = 8 - spin;
                steps.Add("tap Spin");
                steps.AddRange(new[] { "wait 4", "wait 4" });
                steps.Add((Action)(() =>
                {
                    // total is captured by reference and grows with each free spin's bet-line win.
                    // Free spins charge nothing, so the coins must equal coins + total.
                    total += Logic.SpinResult.TotalWin.Where(w => w.type == GameTypeWin.wtBetline).Sum(w => w.value);
                    Assert.Equal(left, Logic.FreeSpinsCount);
                    Assert.Equal(coins + total, Logic.Coins.Value);
                    // The label is only checked while spins remain, because after the last free
                    // spin it is not expected to show 0.
                    if (left > 0)
                        Assert.Equal(left.ToString(), Text("SpinsLeftSpins"));
                }));
            }
            steps.Add((Action)(() =>
            {
                Assert.True(total > 0);
                // One intro and one outro, and the outro carries the same total the test added up.
                Assert.Equal(new[] { "intro", "outro " + total }, shown);
                Assert.Contains("number FreeSpinsWonCoins: " + total, screen.ToString());
                Assert.Equal(GameState.gsBasic, Logic.NextGameMode);
                // The private HideWinPopup field is read by reflection and must be cleared once
                // the outro is done.
                Assert.Null(typeof(WinPopup).GetField("HideWinPopup", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(PopupsManager.Instance.inGamePopups.winPopup));
            }));
            steps.Add("tap Spin");
            steps.Add("wait 1");
            // Back in the basic game, the Blank spin charges the bet of 10 again.
            steps.Add((Action)(() => Assert.Equal(coins + total - 10, Logic.Coins.Value)));
            steps.Add("quit");
            Play(steps.ToArray());
        }

        [Fact]
        public void J9_BigWinAndFiveOfAKindSplashes()
        {
            // Four 10s in the middle row give the Big Win, and five 3s in the middle row give five
            // of a kind.
            ForceSpins(new[] { "4,5,6,7,8", "10,10,10,10,3", "5,6,7,8,4" }, new[] { "4,5,6,7,8", "3,3,3,3,3", "5,6,7,8,4" });
            var shown = new List<string>();
            Play(OpenGame("MythicMaiden"), "wait 1",
                () =>
                {
                    // C# gives each foreach pass its own splash variable, so every handler records
                    // its own name.
                    foreach (string splash in new[] { "BigWin", "FiveOfAKind", "MegaWin", "UltraWin" })
                        Splash(splash).Hided += () => shown.Add(splash);
                },
                "tap Spin", "wait 8",
                () =>
                {
                    Assert.True(Splash("BigWin").IsShown);
                    // The printed Big Win amount is the sum of all wins, not just the bet-line
                    // wins.
                    Assert.Contains("number BigWinCoins: " + Logic.SpinResult.TotalWin.Sum(w => w.value), screen.ToString());
                    Assert.False(Game.spinButtonController.IsButtonEnable);
                },
                "wait 6",
                () =>
                {
                    // After six more seconds, only the Big Win has closed and spinning is allowed
                    // again. The second spin adds the five-of-a-kind splash.
                    Assert.Equal(new[] { "BigWin" }, shown);
                    Assert.True(Game.spinButtonController.IsButtonEnable);
                },
                "tap Spin", "wait 12",
                () => Assert.Equal(new[] { "BigWin", "FiveOfAKind" }, shown),
                "quit");
        }

        /// <summary>The saved profile with that value set; the game logic reads it again when next asked for.</summary>
        internal static void EditProfile(string key, long value)
        {
            // The profile is stored as Base64 text under the "profile" key. LocalCrypt.decrypt is
            // applied to the stream before it is read as text.
            var stream = new MemoryStream(Convert.FromBase64String(PersistenceManager.GetString("profile", null)));
            LocalCrypt.decrypt(stream);
            // Both \r\n and \n endings are accepted, and empty lines are dropped.
            string[] lines = new StreamReader(stream).ReadToEnd().Split(new[] { "\r\n", "\n" }, StringSplitOptions.RemoveEmptyEntries);
            // Only a line starting with key followed by "=" is replaced, so "exp" matches "exp="
            // but not other keys beginning with "exp". When no line matches, nothing is added and
            // the profile stays unchanged.
            string text = string.Concat(lines.Select(line => (line.StartsWith(key + "=") ? key + "=" + value : line) + "\r\n"));
            var saved = new MemoryStream();
            saved.Write(System.Text.Encoding.UTF8.GetBytes(text));
            LocalCrypt.crypt(saved);
            PersistenceManager.SetString("profile", Convert.ToBase64String(saved.ToArray()));
            PersistenceManager.Save();
            // Clearing the logic makes the next access read the edited profile instead of keeping
            // the old values.
            GameContext.GameLogic = null;
        }

        /// <summary>The saved profile with that value set, then the scene loaded anew.</summary>
        static object[] SavedProfile(string scene, string key, long value)
        {
            return new object[]
            {
                (Action)(() =>
                {
                    EditProfile(key, value);
                    // The scene is reloaded so the game shows the edited profile. The "wait 3"
                    // gives it time to load.
                    ScenesManager.Instance.LoadScene(scene, true);
                }),
                "wait 3"
            };
        }

        /// <summary>The saved profile as if the gift's half hour had passed.</summary>
        static object[] GiftTimePassed(string scene)
        {
            // Writes gift.time as the current Unix time minus one second, which the summary treats
            // as the gift's half hour having passed.
            return SavedProfile(scene, "gift.time", (long)Util.ToUnixTimeStamp(DateTime.Now) - 1);
        }

        [Fact]
        public void J15_GiftTimerCountsDownThenCollectingAddsTheGift()
        {
            long coins = 0;
            string time = null;
            Play(OpenGame("MythicMaiden"), "wait 1",
                () =>
                {
                    time = Text("GiftTime");
                    // Just after the game opens, the timer shows 30:00 or a time in 29:xx.
                    Assert.Matches("^(30:00|29:[0-5][0-9])$", time);
                    Assert.False(Logic.Coins.IsGiftCoins);
                    // Sleeps a little over a second of wall-clock time, so the next reading must
                    // be different.
                    System.Threading.Thread.Sleep(1100);
                },
                "wait 0.1",
                () =>
                {
                    Assert.Matches("^29:[0-5][0-9]$", Text("GiftTime"));
                    Assert.NotEqual(time, Text("GiftTime"));
                },
                () => { coins = Logic.Coins.Value; },
                "tap Gift",
                () => Assert.Equal(coins, Logic.Coins.Value),
                GiftTimePassed("MythicMaiden"), "wait 1",
                () =>
                {
                    // Once the reloaded profile has its gift time passed, gift coins are ready.
                    // Collecting them adds 1000 to both the logic and the display, and the timer
                    // starts again at 30:00 or 29:59.
                    Assert.True(Logic.Coins.IsGiftCoins);
                    coins = Logic.Coins.Value;
                },
                "tap Gift", "wait 1",
                () =>
                {
                    Assert.Equal(coins + 1000, Logic.Coins.Value);
                    Assert.Equal(coins + 1000, Balance);
                    Assert.Equal("1000", Text("GiftCoinsValue"));
                    Assert.False(Logic.Coins.IsGiftCoins);
                    Assert.Matches("^(30:00|29:59)$", Text("GiftTime"));
                },
                "quit");
        }

        class Reached : HutongGames.PlayMaker.FsmStateAction
        {
            /// <summary>
            /// Set when the state machine enters the state that owns this action, so the test can
            /// see which branch was taken.
            /// </summary>
            public bool Entered { get; private set; }

            public override void OnEnter()
            {
                Entered = true;
            }
        }

        [Fact]
        public void J23_TheGiftTutorialStepOnceCompletedReadsBackAsCompleted()
        {
            Reached completed = new Reached(), notCompleted = new Reached();
            Play(OpenGame("MythicMaiden"), "wait 1",
                () => Assert.Equal(0, PersistenceManager.GetInt("Tutorial Step Gift", 0)),
                GiftTimePassed("MythicMaiden"), "wait 1",
                () =>
                {
                    // Reaching the gift moment sets the "Tutorial Step Gift" preference from 0 to
                    // 1.
                    Assert.Equal(1, PersistenceManager.GetInt("Tutorial Step Gift", 0));
                    // A check for the "Gift" step fires YES or NO. The transitions lead YES to
                    // Completed and NO to NotCompleted.
                    var check = new IfTutorialStepCompleted { step = new HutongGames.PlayMaker.FsmString { Value = "Gift" } };
                    check.yesEvent = new HutongGames.PlayMaker.FsmEvent("YES");
                    check.noEvent = new HutongGames.PlayMaker.FsmEvent("NO");
                    // The state machine is hosted on a new object in the scene, so it runs during
                    // the following wait.
                    HutongGames.PlayMaker.Fsm fsm = new GameObject("TutorialCheck").AddComponent<PlayMakerFSM>().Fsm;
                    fsm.AddState("Check", check).AddTransition("YES", "Completed").AddTransition("NO", "NotCompleted");
                    fsm.AddState("Completed", completed);
                    fsm.AddState("NotCompleted", notCompleted);
                },
                "wait 0.1",
                () => Assert.Equal((true, false), (completed.Entered, notCompleted.Entered)),
                "quit");
        }

        [Fact]
        public void J16_TheShopFromTheBuyButtonAndFromOutOfCoinsFirstTimeFreeCoinsUnpaidAddsNothing()
        {
            PopupsManager popups = null;
            long coins = 0;
            Play(OpenGame("MythicMaiden"), "wait 1",
                () => { popups = PopupsManager.Instance; },
                "tap Buy", "wait 1",
                () =>
                {
                    // The Buy button opens the coins shop, and coins are noted before the
                    // purchase.
                    Assert.True(popups.buyCoinsPopup.IsShowing);
                    coins = Logic.Coins.Value;
                },
                "tap Buy1", "wait 2",
                () =>
                {
                    // The purchase is tagged as coming from the slot, but since it is unpaid the
                    // coins do not change.
                    Assert.Equal(PurchaseSource.SlotPurchase, PaymentManager.Instance.LastPurchaseSource);
                    Assert.False(popups.buyCoinsPopup.IsShowing);
                    Assert.Equal(coins, Logic.Coins.Value);
                    Logic.Coins.Add(-Logic.Coins.Value);
                },
                "tap Spin", "wait 1",
                () => Assert.True(popups.outOfCoinsPopupFirstTime.IsShowing),
                "tap OutOfCoinsFirstTimeBuy", "wait 2",
                () => Assert.True(popups.buyCoinsPopupFirstTime.IsShowing),
                "tap FreeCoins", "wait 2",
                () =>
                {
                    // The first-time shop's free coins set the empty balance to 500, with a
                    // confirmation popup showing 500.
                    Assert.Equal(500, Logic.Coins.Value);
                    Assert.Equal(500, Balance);
                    Assert.True(popups.purchaseConfirmationPopup.IsShowing);
                    Assert.Equal("500", Text("PurchasedCoins"));
                    Assert.Equal("The coins are yours!", Text("PurchaseText"));
                },
                "tap PurchaseConfirmationClose", "wait 2",
                () => Logic.Coins.Add(-Logic.Coins.Value),
                "tap Spin", "wait 1",
                () =>
                {
                    // With the balance emptied a second time, the regular out-of-coins popup opens
                    // instead of the first-time one.
                    Assert.False(popups.outOfCoinsPopupFirstTime.IsShowing);
                    Assert.True(popups.outOfCoinsPopup.IsShowing);
                },
                "tap OutOfCoinsBuy", "wait 1",
                () => Assert.True(popups.buyCoinsPopup.IsShowing),
                "tap Buy2", "wait 2",
                () =>
                {
                    // A purchase from this path is tagged NoCoinsSplash, and being unpaid it
                    // leaves the balance at 0.
                    Assert.Equal(PurchaseSource.NoCoinsSplash, PaymentManager.Instance.LastPurchaseSource);
                    Assert.Equal(0, Logic.Coins.Value);
                },
                "quit");
        }

        [Fact]
        public void J17_TheShopAndTheOutOfCoinsPopupOfferTheInviteForCoins()
        {
            // Three friend ids, which the invite counts in the coin reward.
            Environment.SetEnvironmentVariable("PROGRAM_FACEBOOK_FRIENDS", "101,102,103");
            long coins = 0;
            // Sign-in (20 maximum bets) and three friends (5 each).
            object[] invite = { "wait 1", "tap FacebookInviteOfferAccept", "wait 2", "tap FacebookInvitedClose", "wait 2",
                (Action)(() => Assert.Equal(coins + 35 * Logic.Bet.MaxBet, Logic.Coins.Value)), "quit" };
            // invite is the same array in both runs. Its assertion reads coins when it runs, so
            // each run is checked against its own starting coins. This run reaches the invite from
            // the shop.
            Play(OpenGame("MythicMaiden"), "wait 1", () => { coins = Logic.Coins.Value; }, "tap Buy", "wait 1", "tap CoinsShopInvite", invite);
            // This run starts from zero coins and reaches the invite through the first-time
            // out-of-coins popup.
            Play(OpenGame("MythicMaiden"), "wait 1", () => { Logic.Coins.Add(-Logic.Coins.Value); coins = 0; }, "tap Spin", "wait 1", "tap OutOfCoinsFirstTimeInvite", invite);
        }

        [Fact]
        public void J8_CrystalsAndSpinsFillTheBarAndALevelUpShowsItsPopupWithItsBonus()
        {
            // Every cell holds symbol 2, which the level bar counts toward experience.
            string[] crystals = { "2,2,2,2,2", "2,2,2,2,2", "2,2,2,2,2" };
            ForceSpins(crystals, crystals, crystals, Blank);
            LevelPopup popup = null;
            long coins = 0;
            Play(OpenGame("MythicMaiden"), "wait 1",
                () =>
                {
                    popup = PopupsManager.Instance.inGamePopups.levelPopup;
                    // The progress label uses color markup around "/ 100", the experience needed
                    // for level 2 according to LevelStart.
                    Assert.Equal("0 [ffd000]/ 100[-]", Text("Progress"));
                },
                "tap Spin", "wait 8",
                () =>
                {
                    Diamonds diamonds = Logic.Diamonds;
                    // One crystal spin adds more than 15 toward level 2. The slider matches
                    // LevelProgress to three decimal places.
                    Assert.True(diamonds.Value > 15);
                    Assert.Equal(diamonds.Value + " [ffd000]/ 100[-]", Text("Progress"));
                    Assert.Equal((float)diamonds.LevelProgress, Find<UISlider>("UI Root/Game/Diamonds/ProgressBar").value, 3);
                    Assert.Equal("1", Text("Level"));
                    Assert.False(popup.gameObject.activeSelf);
                },
                "tap Spin", "wait 8",
                () =>
                {
                    Assert.Equal(1, Logic.Diamonds.CurrentLevel);
                    // Still level 1 after two spins. The bet is taken off now because the third
                    // spin will charge it.
                    coins = Logic.Coins.Value - Logic.Bet.Value;
                },
                "tap Spin", "wait 8",
                () =>
                {
                    Assert.Equal(2, Logic.Diamonds.CurrentLevel);
                    Assert.True(popup.gameObject.activeSelf);
                    Assert.Equal("2", Text("LevelUnlockedLevel"));
                    Assert.Equal("2", Text("Level"));
                    // The level-up bonus is ten maximum bets, added to the third spin's bet-line
                    // win.
                    Assert.Equal(coins + 10 * Logic.Bet.MaxBet + Logic.SpinResult.TotalWin.Where(w => w.type == GameTypeWin.wtBetline).Sum(w => w.value), Logic.Coins.Value);
                    Assert.False(Game.spinButtonController.IsButtonEnable);
                },
                LevelNext, "wait 1.5",
                () => Assert.Equal((10 * Logic.Bet.MaxBet).ToString(), Text("CoinsRewardCoins")),
                LevelNext, "wait 1.5", LevelNext, "wait 1.5", LevelNext, "wait 1.5",
                () => Assert.Equal("Angler", Text("NewGameUnlockedName")),
                "tap NewGameUnlockedLater", "wait 2",
                () =>
                {
                    // The level popup views end with the new-game notice. Choosing later closes
                    // the popup and allows spinning again.
                    Assert.False(popup.gameObject.activeSelf);
                    Assert.True(Game.spinButtonController.IsButtonEnable);
                },
                "quit");
        }

        /// <summary>
        /// Twenty copies of this grid are forced in J19, so every spin there gains experience.
        /// </summary>
        static readonly string[] Crystals = { "2,2,2,2,2", "2,2,2,2,2", "2,2,2,2,2" };

        /// <summary>Taps the button of the level popup's view that is open, if it is one that goes on to the next.</summary>
        static readonly Func<string> LevelNext = () =>
        {
            // Views are checked in this order, and only while the popup itself is active. A view
            // missing from the popup makes Find return null and throws.
            Transform popup = PopupsManager.Instance.inGamePopups.levelPopup.transform;
            string open = new[] { "LevelUnlocked", "CoinsReward", "MaxBetIncreased", "SameBetMoreDiamonds" }
                .FirstOrDefault(view => popup.gameObject.activeSelf && popup.Find(view).gameObject.activeSelf);
            // Null when the popup is closed or shows another view, so the Script skips this step
            // without using a line.
            return open == null ? null : "tap " + open + "Ok";
        };

        /// <summary>Taps the level popup's next button until it has closed (at most a few times).</summary>
        static object[] ThroughLevelPopup()
        {
            var steps = new List<object>();
            // Five tap-and-wait pairs. Once the popup closes, the remaining LevelNext steps send
            // nothing, but their waits still run, 7.5 seconds in all.
            for (int i = 0; i < 5; i++)
            {
                steps.Add(LevelNext);
                steps.Add("wait 1.5");
            }
            return steps.ToArray();
        }

        string Log(Action run)
        {
            // Console.Error is swapped for a StringWriter and restored in finally even when run
            // throws. The tests search the captured text for lines such as "Slib: LaunchRater".
            TextWriter error = Console.Error;
            var log = new StringWriter();
            Console.SetError(log);
            try
            {
                run();
            }
            finally
            {
                Console.SetError(error);
            }
            return log.ToString();
        }

        [Fact]
        public void J19_RatePopupAfterLevelFiveExcellentLeadsToRateUsThenGooglePlusAfterSeven()
        {
            ForceSpins(Enumerable.Repeat(Crystals, 20).ToArray());
            RatePopup rate = null;
            var steps = new List<object>
            {
                OpenGame("MythicMaiden"), "wait 1", SavedProfile("MythicMaiden", "exp", 1199), "wait 1",
                (Action)(() =>
                {
                    rate = PopupsManager.Instance.ratePopup;
                    // exp 1199 is one below LevelStart[4] = 1200, so the player is at level 4 and
                    // the next crystal spin reaches level 5.
                    Assert.Equal(4, Logic.Diamonds.CurrentLevel);
                }),
                "tap Spin", "wait 8",
                (Action)(() => Assert.Equal(5, Logic.Diamonds.CurrentLevel))
            };
            steps.AddRange(ThroughLevelPopup());
            steps.AddRange(new object[]
            {
                (Action)(() =>
                {
                    // After level 5's popup, the rate popup is shown and spinning is blocked.
                    Assert.True(rate.IsShowing);
                    Assert.False(Game.spinButtonController.IsButtonEnable);
                }),
                "tap RateExcellent", "wait 2",
                (Action)(() => Assert.Equal("RATE ON GOOGLE", Text("RateUsYesText"))),
                "tap RateUsYes", "wait 2",
                (Action)(() =>
                {
                    Assert.False(rate.IsShowing);
                    Assert.True(Game.spinButtonController.IsButtonEnable);
                })
            });
            // The next level up in the same game waits for its popup again.
            for (int i = 0; i < 12; i++)
                steps.AddRange(new object[] { (Func<string>)(() => Logic.Diamonds.CurrentLevel == 5 ? "tap Spin" : null), "wait 8" });
            // The loop before this step spins only while the level is 5. Once level 6 is reached,
            // its Func sends nothing and only the waits run, so the level popup is still open
            // here.
            steps.Add((Action)(() =>
            {
                Assert.Equal(6, Logic.Diamonds.CurrentLevel);
                Assert.True(PopupsManager.Instance.inGamePopups.levelPopup.gameObject.activeSelf);
                Assert.False(Game.spinButtonController.IsButtonEnable);
            }));
            steps.AddRange(ThroughLevelPopup());
            steps.AddRange(new object[]
            {
                SavedProfile("MythicMaiden", "exp", 3099), "wait 1",
                (Action)(() => Assert.Equal(6, Logic.Diamonds.CurrentLevel)),
                "tap Spin", "wait 8"
            });
            steps.AddRange(ThroughLevelPopup());
            steps.AddRange(new object[]
            {
                (Action)(() =>
                {
                    Assert.Equal(7, Logic.Diamonds.CurrentLevel);
                    Assert.False(rate.IsShowing);
                    Assert.True(PopupsManager.Instance.googlePlusPopup.IsShowing);
                    Assert.Equal("Do you like the game? Recommend it on Google+!", Text("GooglePlusStep1Text"));
                }),
                "tap GooglePlusStep1Close", "wait 2", "tap PlusOne", "wait 2",
                (Action)(() =>
                {
                    // The +1 tap moves the popup to its third view and its thank-you text.
                    Assert.True(PopupsManager.Instance.googlePlusPopup.transform.Find("GooglePlusStep3/GooglePlusStep3View").gameObject.activeSelf);
                    Assert.Equal("Thank you for your +1!", Text("GooglePlusStep3Text"));
                }),
                "tap GooglePlusStep3Close", "wait 2",
                (Action)(() =>
                {
                    Assert.False(PopupsManager.Instance.googlePlusPopup.IsShowing);
                    Assert.True(Game.spinButtonController.IsButtonEnable);
                }),
                "quit"
            });
            string log = Log(() => Play(steps.ToArray()));
            // The captured error output must record that the rating action was launched.
            Assert.Contains("Slib: LaunchRater", log);
        }

        [Fact]
        public void J19_TerribleLeadsToTheFeedbackForm()
        {
            // The level is reached on the advertiser's spin: its popups come before the bonus minigame.
            var steps = new List<object> { OpenGame("MythicMaiden"), "wait 1", SavedProfile("MythicMaiden", "exp", 1199), "wait 1", (Action)MinigamesTests.AdvertiserDue, "tap Spin", "wait 8" };
            // The level popups are cleared first, and then the rate popup must be showing.
            steps.AddRange(ThroughLevelPopup());
            steps.AddRange(new object[]
            {
                (Action)(() => Assert.True(PopupsManager.Instance.ratePopup.IsShowing)),
                "tap RateTerrible", "wait 2",
                (Action)(() =>
                {
                    // Terrible switches the view to the text form and hides the rating question.
                    Assert.True(Find<Transform>("PopupsManager/RatePopup/RatePopupView/WhatChange").gameObject.activeSelf);
                    Assert.False(Find<Transform>("PopupsManager/RatePopup/RatePopupView/RateQuestion").gameObject.activeSelf);
                }),
                "type WhatChangeInput More games", "tap WhatChangeSubmit", "wait 2",
                (Action)(() => Assert.False(PopupsManager.Instance.ratePopup.IsShowing)),
                "wait 3",
                (Action)(() => Assert.Equal("CoinPusher", Application.loadedLevelName)),
                "quit"
            });
            string log = Log(() => Play(steps.ToArray()));
            // The typed text is sent as an event with SEND_EMAIL's numeric value.
            Assert.Contains("Slib: SendEvent(More games, " + (long)SlibActions.SEND_EMAIL + ")", log);
        }

        [Fact]
        public void J18_MenuFromTheGameSwitchesKeptRulesPaytableAndSupport()
        {
            const string menu = "PopupsManager/MenuPopup/MenuView/MenuPages/";
            // The whole run is wrapped in Log so the support event can be checked afterwards.
            string log = Log(() => Play(OpenGame("Angler"), "wait 1", "tap Menu",
                () =>
                {
                    // Opening the menu pauses the game with a timeScale of 0. It shows the in-game
                    // menu, not the lobby menu, with music on.
                    Assert.Equal(0f, Time.timeScale);
                    Assert.True(Find<Transform>(menu + "MenuFront/GameMenu").gameObject.activeInHierarchy);
                    Assert.False(Find<Transform>(menu + "MenuFront/LobbyMenu").gameObject.activeSelf);
                    Assert.True(Find<UIToggle>(menu + "MenuFront/GameMenu/GameMenuMusic").value);
                },
                "tap GameMenuMusic", "tap GameMenuSound",
                () => Assert.Equal((false, false), (AudioManager.Instance.Music, AudioManager.Instance.Sound)),
                "tap MenuGameRules", "wait 1.5",
                () =>
                {
                    // The rules page replaces the menu front and carries the game's name in its
                    // title.
                    Assert.False(Find<Transform>(menu + "MenuFront").gameObject.activeSelf);
                    Assert.True(Find<Transform>(menu + "GameRules").gameObject.activeSelf);
                    Assert.Equal("Angler rules", Text("GameRulesTitle"));
                },
                "tap MenuPopup",
                () => Assert.Equal(1f, Time.timeScale),
                "tap Menu",
                () =>
                {
                    // Only the output after the last "== " header is searched, so the toggle's off
                    // state must appear on the current screen.
                    string shown = screen.ToString();
                    Assert.Contains("toggle GameMenuMusic: off\n", shown.Substring(shown.LastIndexOf("== ")));
                    Assert.False(Find<UIToggle>(menu + "MenuFront/GameMenu/GameMenuSound").value);
                    Assert.True(Find<Transform>(menu + "MenuFront").gameObject.activeSelf);
                },
                "tap MenuPaytable", "wait 1.5",
                () => Assert.Equal("Angler paytable", Text("PaytableTitle")),
                "tap MenuPopup", "tap Menu", "tap GameMenuSupport", "wait 1.5",
                "type SupportComments Reels stuck", "type SupportMail me@example.com",
                "tap SupportSubmit",
                () =>
                {
                    // Submitting support closes the menu view and resumes time. The music setting
                    // is saved as 0.
                    Assert.False(Find<Transform>("PopupsManager/MenuPopup/MenuView").gameObject.activeSelf);
                    Assert.Equal(1f, Time.timeScale);
                    Assert.Equal(0, PersistenceManager.GetInt("Music", 1));
                },
                "tap Menu", "tap MenuLobby", "wait 4",
                () =>
                {
                    Assert.Equal("Lobby1", Application.loadedLevelName);
                    // UnityEngine.Object overloads ==, so a destroyed bridge also compares equal
                    // to null.
                    Assert.True(UIBridge.Instance == null);
                },
                "quit"));
            // The event text is the mail, a newline and the comments, followed by SEND_PROBLEM's
            // numeric value.
            Assert.Contains("Slib: SendEvent(me@example.com\nReels stuck, " + (long)SlibActions.SEND_PROBLEM + ")", log);
        }

        [Fact]
        public void J20_BetSectionAdDuringASpinWhenDue()
        {
            PromotedGame();
            ForceSpins(Blank, Blank);
            AdPopup betAd = null;
            Play(OpenGame("MythicMaiden"), "wait 1", SavedProfile("MythicMaiden", "exp", 300), "wait 1",
                () =>
                {
                    betAd = PopupsManager.Instance.adPopups.adPopupBetSection;
                    // exp 300 is LevelStart[2], so the player is at level 3 and the bet-section ad
                    // is due.
                    Assert.Equal(3, Logic.Diamonds.CurrentLevel);
                    Assert.True(SlibBridge.Instance.IsNeedToShowBetAd());
                    Assert.False(betAd.IsShowing);
                },
                "tap Spin", "wait 0.5",
                () =>
                {
                    // Half a second into the spin, the ad shows the promoted game's name, and the
                    // ad is no longer due.
                    Assert.True(betAd.IsShowing);
                    Assert.Equal("Promoted Slots", Find<UILabel>("PopupsManager/AdBetSection/AdBetSectionView/AdBetSectionGameName").text);
                    Assert.False(SlibBridge.Instance.IsNeedToShowBetAd());
                },
                "wait 6", "tap AdBetSectionClose", "wait 2",
                () => Assert.False(betAd.IsShowing),
                "tap Spin", "wait 6",
                () =>
                {
                    // A second spin completes without the ad coming back.
                    Assert.Equal(2, Logic.Turn);
                    Assert.False(betAd.IsShowing);
                },
                "quit");
        }

        [Fact]
        public void J20_InAdsModeOutOfCoinsAndTheBuyButtonShowTheAdWithItsCoins()
        {
            // The extra config puts the application in ads mode.
            PromotedGame("{ \"mode\": \"ads\" }");
            AdPopup ad = null;
            Play(OpenGame("MythicMaiden"), "wait 1",
                () =>
                {
                    Assert.Equal(ApplicationManager.Mode.ads, ApplicationManager.Instance.CurrentMode);
                    ad = PopupsManager.Instance.adPopups.adPopupFullScreen;
                    Logic.Coins.Add(-Logic.Coins.Value);
                },
                "tap Spin", "wait 1", "tap OutOfCoinsFirstTimeBuy", "wait 2", "tap FreeCoins", "wait 2", "tap PurchaseConfirmationClose", "wait 2",
                () =>
                {
                    // The first empty balance goes through the same free-coins path as the shop
                    // test and gets 500.
                    Assert.Equal(500, Logic.Coins.Value);
                    Logic.Coins.Add(-Logic.Coins.Value);
                },
                "tap Spin", "wait 1",
                () => Assert.True(PopupsManager.Instance.outOfCoinsPopup.IsShowing),
                "tap OutOfCoinsBuy", "wait 1",
                () =>
                {
                    Assert.False(PopupsManager.Instance.buyCoinsPopup.IsShowing);
                    // In ads mode, the buy button on the out-of-coins popup shows the full-screen
                    // ad instead of the shop, and adds 3450 coins.
                    Assert.True(ad.IsShowing);
                    Assert.Equal(3450, Logic.Coins.Value);
                },
                "tap AdFullScreenClose", "wait 2",
                () => Assert.False(ad.IsShowing),
                "tap Buy", "wait 1",
                () =>
                {
                    Assert.True(ad.IsShowing);
                    // The in-game Buy button also shows the ad and adds another 3450: 3450 + 3450
                    // = 6900.
                    Assert.Equal(2 * 3450, Logic.Coins.Value);
                },
                "quit");
        }

        [Fact]
        public void J20_AdModePopupOkSetsTheAdModeAndAddsItsCoins()
        {
            long coins = 0;
            Play(OpenGame("MythicMaiden"), "wait 1",
                () =>
                {
                    // Bonus games start in coins mode.
                    Assert.Equal(MinigamesMode.Coins, Logic.MinigamesMode);
                    coins = Logic.Coins.Value;
                },
                "tap AdModeButton", "wait 1",
                () =>
                {
                    Assert.True(Find<Transform>("UI Root/AdMode/AdModeView").gameObject.activeSelf);
                    Assert.Equal("Play the bonus games with ads and get 10000 coins now?", Text("AdModeText"));
                },
                "tap AdModeOk", "wait 2",
                () =>
                {
                    Assert.False(Find<Transform>("UI Root/AdMode/AdModeView").gameObject.activeSelf);
                    // Confirming switches them to ad mode and adds 10000 to both the logic and the
                    // display.
                    Assert.Equal(MinigamesMode.Ad, Logic.MinigamesMode);
                    Assert.Equal(coins + 10000, Logic.Coins.Value);
                    Assert.Equal(coins + 10000, Balance);
                },
                "quit");
        }

        [Fact]
        public void J20_FullScreenAdBackInTheLobbyAfterAGame()
        {
            PromotedGame();
            Play(OpenGame("MythicMaiden"), "wait 1",
                () => Assert.False(PopupsManager.Instance.adPopups.adPopupFullScreen.IsShowing),
                "key Escape", "wait 4",
                () =>
                {
                    // Escape leaves the game for the lobby, where the full-screen ad for the
                    // promoted game opens.
                    Assert.Equal("Lobby1", Application.loadedLevelName);
                    Assert.True(PopupsManager.Instance.adPopups.adPopupFullScreen.IsShowing);
                    Assert.Equal("Promoted Slots", Text("AdFullScreenGameName"));
                },
                "tap AdFullScreenClose", "wait 2",
                () => Assert.False(PopupsManager.Instance.adPopups.adPopupFullScreen.IsShowing),
                "quit");
        }
    }
}

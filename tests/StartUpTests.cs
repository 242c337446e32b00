/*
 * These are end-to-end tests for the player. Each test runs a script of text commands through
 * Player.Run and splits the printed output into screens, which it checks for labels, buttons and
 * numbers. PlayWith resets the process-wide state first: the prefs path environment variable, the
 * reloaded PlayerPrefs, GameContext.GameLogic and the notification flag. Passing the same prefs
 * path to two PlayWith calls therefore acts as a restart that keeps saved data. Parallel test runs
 * are turned off for the assembly because all tests share these statics and environment variables.
 */
using System;
using System.Globalization;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Program.Tests
{
    public class StartUpTests
    {
        /// <summary>Runs the player on these commands with a fresh prefs file and returns what it printed.</summary>
        public static string Play(params string[] commands)
        {
            // The GUID-named temp file makes each call start with no saved profile from earlier
            // runs.
            return PlayWith(Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".json"), commands);
        }

        /// <summary>Runs the player as a new process would, on that prefs file.</summary>
        public static string PlayWith(string prefs, params string[] commands)
        {
            // The path is set before PlayerPrefs.Reload is called, so the reload takes place with
            // this run's file in place.
            Environment.SetEnvironmentVariable("PROGRAM_PREFS", prefs);
            PlayerPrefs.Reload();
            GameContext.GameLogic = null;
            // The private static wasShown flag would otherwise carry over from the previous run in
            // the same test process, so reflection resets it to false.
            typeof(NotificationController).GetField("wasShown", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, false);
            var output = new StringWriter();
            // Each command becomes one input line.
            global::Player.Player.Run(new StringReader(string.Join("\n", commands)), output);
            return output.ToString();
        }

        /// <summary>The screens printed after each command, the first being the start's.</summary>
        static string[] Screens(string output)
        {
            // Index 0 is the starting screen and index n is the screen after the n-th command. For
            // example, in the first test screens[3] is the screen after "tap BonusOk".
            return output.Split("== ", StringSplitOptions.RemoveEmptyEntries);
        }

        [Fact]
        public void StartUpShowsTheLoadingScreenThenTheLobbyWithTheStartUpBonus()
        {
            // The coins show 2000 while the bonus dialog is up and 2040 once BonusOk is tapped, so
            // the startup bonus here is 40 coins.
            string[] screens = Screens(Play("wait 0.3", "wait 6", "tap BonusOk", "wait 4", "quit"));

            Assert.StartsWith("Loading\nlabel LoadingText: LOADING...", screens[1]);
            Assert.StartsWith("Lobby1", screens[2]);
            Assert.Contains("label YouGotBonusTitle: YOU GOT A BONUS!", screens[2]);
            Assert.Contains("button BonusOk", screens[2]);
            Assert.Contains("number CoinsOdometer: 2000", screens[2]);
            Assert.Contains("number CoinsOdometer: 2040", screens[3]);
            Assert.DoesNotContain("YouGotBonusTitle", screens[4]);
        }

        [Fact]
        public void LobbyOpensUnlockedGamesOnlyAndTheBackKeyAsksToQuit()
        {
            // Command positions give the indices: 2 taps the locked Angler and 3 still shows
            // Lobby1, 8 presses Escape and 9 shows the exit question, and 12 opens MythicMaiden,
            // which 13 shows.
            string[] screens = Screens(Play("wait 6", "tap Angler", "wait 3", "tap NextLobby", "wait 4", "tap PreviousLobby", "wait 4",
                "key Escape", "wait 2", "tap ExitClose", "wait 2", "tap MythicMaiden", "wait 3", "quit"));

            Assert.Contains("label MythicMaidenPlay: PLAY", screens[1]);
            Assert.Contains("label AnglerLocked: LOCKED", screens[1]);
            Assert.StartsWith("Lobby1", screens[3]);
            Assert.StartsWith("Lobby2", screens[5]);
            Assert.Contains("label PreviousLobbyPlay: ", screens[5]);
            Assert.StartsWith("Lobby1", screens[7]);
            Assert.Contains("label ExitQuestion: Do you really want to quit?", screens[9]);
            Assert.DoesNotContain("ExitQuestion", screens[11]);
            Assert.StartsWith("MythicMaiden", screens[13]);

            // screens[3] follows "wait 2", where the exit dialog with its ExitYes button is still
            // showing.
            string[] quitting = Screens(Play("wait 6", "key Escape", "wait 2", "tap ExitYes", "screen"));

            Assert.Contains("button ExitYes", quitting[3]);
            Assert.Equal(5, quitting.Length);
            Assert.True(Engine.QuitRequested);

            // With a promoted game ready, the back key shows its ad first; closing it asks to quit.
            SlotTests.PromotedGame();
            try
            {
                // Escape (command 3) brings up the full-screen ad for the promoted game instead of
                // the exit question, which appears only after the ad is closed and the following
                // wait.
                string[] ad = Screens(Play("wait 6", "tap BonusOk", "key Escape", "tap AdFullScreenClose", "wait 2", "quit"));

                Assert.Contains("label AdFullScreenGameName: Promoted Slots", ad[3]);
                Assert.DoesNotContain("ExitQuestion", ad[3]);
                Assert.Contains("label ExitQuestion: Do you really want to quit?", ad[5]);
            }
            finally
            {
                // PROGRAM_SLIB is cleared even when an assertion fails, so later runs in this
                // process do not see it.
                Environment.SetEnvironmentVariable("PROGRAM_SLIB", null);
            }
        }

        [Fact]
        public void TheLastGameOpensOnceThePlayerReachesItsLevel()
        {
            string prefs = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".json");
            PlayWith(prefs, "wait 6", "quit");
            // The exp value is written between the two runs, so the second run loads the raised
            // experience from the same prefs file.
            SlotTests.EditProfile("exp", 100000);

            string[] screens = Screens(PlayWith(prefs, "wait 6", "tap JackHammer", "wait 4", "quit"));

            Assert.Contains("label JackHammerPlay: PLAY", screens[1]);
            Assert.StartsWith("JackHammer", screens[3]);
        }

        [Fact]
        public void LobbyLabelsShowTheirEnglishTexts()
        {
            string lobby = Screens(Play("wait 6", "quit"))[1];

            Assert.Contains("label MythicMaidenTitle: MYTHIC MAIDEN", lobby);
            Assert.Contains("label JackHammerTitle: JACK HAMMER", lobby);
            Assert.Contains("label AnglerLocked: LOCKED", lobby);
            Assert.Contains("label YouAreHereText: YOU ARE HERE", lobby);
            Assert.Contains("label BuyCoinsText: BUY COINS", lobby);
            Assert.Contains("label LevelCaption: LEVEL", lobby);
            Assert.Contains("label RateUsText: RATE US", lobby);
            Assert.Contains("label MenuText: MENU", lobby);
            Assert.Contains("label NextLobbyPlay: MORE GAMES", lobby);
        }

        [Fact]
        public void CoinsAndLevelShownComeFromTheSavedProfileAfterARestart()
        {
            string prefs = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".json");
            PlayWith(prefs, "wait 6", "tap BonusOk", "wait 4", "quit");

            // The second run loads the 2040 coins that the first run saved after the bonus.
            string lobby = Screens(PlayWith(prefs, "wait 6", "quit"))[1];

            Assert.Contains("number CoinsOdometer: 2040", lobby);
            Assert.Contains("label LevelNumber: 1", lobby);
        }

        [Fact]
        public void TheLaunchDaySavedOnTheFirstStartCountsTheDaysUnderADayFirstCulture()
        {
            string prefs = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".json");
            PlayWith(prefs, "wait 6", "quit");
            DateTime launchDay = new DateTime(2020, 1, 25, 12, 0, 0);
            // The invariant culture writes month first ("01/25/2020 12:00:00"). Under the
            // day-first en-GB culture, 25 cannot be read as a month, so the equality check below
            // shows the stored value is still parsed correctly.
            PersistenceManager.SetString("LaunchDay", launchDay.ToString(CultureInfo.InvariantCulture));
            PersistenceManager.Save();
            CultureInfo culture = CultureInfo.CurrentCulture;
            CultureInfo.CurrentCulture = new CultureInfo("en-GB");
            try
            {
                PlayWith(prefs, "wait 6", "quit");

                Assert.Equal(launchDay, GameContext.GameLogic.LaunchDay);
                // Day counts whole days since the launch day, starting at 1 on launch day itself.
                Assert.Equal((DateTime.UtcNow - launchDay).Days + 1, GameContext.GameLogic.Day);
            }
            finally
            {
                // The culture is restored even on failure, so later tests keep the original
                // culture.
                CultureInfo.CurrentCulture = culture;
            }
        }
    }
}

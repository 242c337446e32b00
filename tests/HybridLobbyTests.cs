/*
 * Runs the hybrid lobby twice on one prefs file, with the Configuration/Hybrid asset selected and
 * the native layer's answers read from a JSON file named by PROGRAM_SLIB. PlayHybrid resets the
 * static persistence and configuration to what a new process would start with, so the second run
 * keeps only what the first one pushed to the native layer. Each run's output is split into
 * printed screens and checked by index, and stderr is captured to see which packages were
 * launched. The finally block restores stderr, the environment, the configuration resource and
 * both statics for later tests in the same process.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using DarkTonic.MasterAudio;
using Xunit;

namespace Program.Tests
{
    public class HybridLobbyTests
    {
        /// <summary>
        /// What the native layer offers: the portals (local games, another app installed with its
        /// reward, one to download, a secret place, locked games), a secret game and an unordered one.
        /// </summary>
        const string Slib = @"{
  ""IsNotificationSync"": false,
  ""GetPackageName"": ""com.symphonyapps.program"",
  ""GetHCNF"": { ""items"": [
    { ""name"": ""Mythic Maiden"", ""status"": ""LocalGame"", ""pckg"": ""com.symphonyapps.program"", ""p_image"": ""PortalImages"" },
    { ""name"": ""Lucky Farm"", ""status"": ""Downloaded"", ""pckg"": ""com.example.farm"", ""p_image"": ""PortalImages"", ""reward"": 5, ""reward_unlocked"": true },
    { ""name"": ""Gold Rush"", ""status"": ""AvailableForDownload"", ""pckg"": ""com.example.gold"", ""p_image"": ""PortalImages"", ""reward"": 10 },
    { ""name"": ""Secret"", ""status"": ""Secret"", ""pckg"": ""secret"", ""p_image"": ""PortalImages"" },
    { ""name"": ""Angler"", ""status"": ""LocalGame"", ""pckg"": ""com.symphonyapps.program.angler"", ""p_image"": ""PortalImages"" },
    { ""name"": ""Starburst"", ""status"": ""LocalGame"", ""pckg"": ""com.symphonyapps.program.starburst"", ""p_image"": ""PortalImages"" } ] },
  ""GetSyncSlot"": { ""name"": ""Hidden Gems"", ""status"": ""AvailableForDownload"", ""pckg"": ""com.example.gems"", ""p_image"": ""PortalImages"" },
  ""GetUnorderedSync"": { ""items"": [ { ""name"": ""Wild West"", ""status"": ""AvailableForDownload"", ""pckg"": ""com.example.west"", ""p_image"": ""PortalImages"" } ] }
}";

        /// <summary>
        /// Runs the player as the hybrid build would start in a new process: its Configuration asset,
        /// and PersistenceManager's persistence chosen again (its static constructor chose it once for
        /// this process): the values pushed through PushGHCNF by the last run, none on a fresh profile.
        /// </summary>
        static string PlayHybrid(string prefs, params string[] commands)
        {
            Environment.SetEnvironmentVariable("PROGRAM_PREFS", prefs);
            // The pushed values are kept beside the prefs file with the .ghcnf extension, so
            // /tmp/a.json gives /tmp/a.ghcnf. On the first run that file does not exist yet, so an
            // empty HybridPersistance is used, as on a fresh profile.
            string pushed = Path.ChangeExtension(prefs, ".ghcnf");
            SetStatic(typeof(PersistenceManager), "persistance", File.Exists(pushed) ? HybridPersistance.Create() : new HybridPersistance());
            // Cleared so the Configuration loaded by a previous run is not reused.
            SetStatic(typeof(Configuration), "instance", null);
            return StartUpTests.PlayWith(prefs, commands);
        }

        static void SetStatic(Type type, string field, object value)
        {
            // Reaches private static fields only. A renamed field makes GetField return null, and
            // SetValue then throws NullReferenceException.
            type.GetField(field, BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, value);
        }

        [Fact]
        public void HybridLobbyShowsThePortalsOfTheNativeLayerAndKeepsItsValuesThroughIt()
        {
            // Random file names keep runs from sharing a native layer or a profile. The prefs path
            // is only named here, so the first run starts from a fresh profile.
            string slib = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".slib.json");
            File.WriteAllText(slib, Slib);
            string prefs = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".json");
            Environment.SetEnvironmentVariable("PROGRAM_SLIB", slib);
            Environment.SetEnvironmentVariable("PROGRAM_CONFIGURATION", "Configuration/Hybrid");
            // stderr goes into log so the LaunchPckg lines can be checked after the first run.
            var log = new StringWriter();
            TextWriter error = Console.Error;
            Console.SetError(log);
            try
            {
                MasterAudio.PlayedSounds.Clear();
                // Splitting on the marker that opens each printed screen makes first[n] the n-th
                // screen, and first[0] whatever came before the first one.
                string[] first = PlayHybrid(prefs, "wait 8", "tap SecretGameClose", "wait 6", "tap GameLockedOk", "wait 2",
                    "tap Collect", "tap Download", "tap DownloadContinue", "wait 2", "tap Locked", "tap Socket2/Play", "quit").Split("== ");

                Assert.Contains("label GameName: HIDDEN GEMS", first[2]);
                Assert.Contains("button SecretGameClose", first[2]);
                Assert.Contains("label GameName: WILD WEST", first[4]);
                // The secret portal is followed by the portal of the sync slot, Hidden Gems, which
                // also came up as the secret game popup on the second screen.
                Assert.Contains("label GameName: SECRET\nlabel GameName: HIDDEN GEMS", first[4]);
                Assert.Contains("label GameName: MYTHIC MAIDEN\nbutton Play", first[4]);
                Assert.Contains("label GameName: ANGLER\nbutton Locked\nlabel LockedLevel: LEVEL 2", first[4]);
                Assert.Contains("label GameLockedText: Reach level 2 / to unlock it.", first[4]);
                Assert.DoesNotContain("GameLockedText", first[6]);
                Assert.Contains("label CollectReward: +100", first[6]);
                // After Collect the balance is 2100: the 2000 a new profile starts with plus the
                // 100 shown on the reward.
                Assert.Contains("number CoinsOdometer: 2100", first[7]);
                Assert.DoesNotContain("Collect", first[7]);
                Assert.Contains("label DownloadFreeCoins: Get 200 Free Coins", first[8]);
                Assert.Contains("Slib: LaunchPckg(com.example.gold)", log.ToString());
                Assert.Contains("Slib: LaunchPckg(com.example.farm)", log.ToString());
                Assert.DoesNotContain("DownloadFreeCoins", first[10]);
                Assert.Contains("PortalLocked", MasterAudio.PlayedSounds);
                // Single fails unless exactly one portal holds Angler. The locked portal's
                // animation is still playing after the tap on it.
                HybridLobby.Portal angler = UnityEngine.Object.FindObjectsOfType<HybridLobby.Portal>().Single(p => p.Item != null && p.Item.Name == "Angler");
                Assert.True(angler.GetComponent<UnityEngine.Animation>().IsPlaying("level-locked"));
                Assert.Contains("SecretPortalCreation", MasterAudio.PlayedSounds);

                // Same prefs file, with persistence rebuilt from the .ghcnf file the first run
                // left.
                string[] again = PlayHybrid(prefs, "wait 8", "tap SecretGameClose", "wait 8", "tap PreviousPage", "tap Play", "wait 5", "quit").Split("== ");

                // The locked popup and the reward are not offered again, and the balance is kept
                // across the restart.
                Assert.DoesNotContain("GameLockedText", again[4]);
                Assert.DoesNotContain("Collect", again[4]);
                Assert.Contains("number CoinsOdometer: 2100", again[4]);
                // The lobby opens on its last page, where NextPage is disabled. PreviousPage
                // brings the first page, where it is the other way round.
                Assert.Contains("button PreviousPage\nbutton NextPage (disabled)", again[4]);
                Assert.Contains("button PreviousPage (disabled)\nbutton NextPage", again[5]);
                Assert.StartsWith("MythicMaiden", again[7]);
            }
            finally
            {
                // Runs even when an assertion fails, putting back PlayerPrefsPersistance and an
                // unset Configuration so later tests do not run on the hybrid setup.
                Console.SetError(error);
                Environment.SetEnvironmentVariable("PROGRAM_SLIB", null);
                Environment.SetEnvironmentVariable("PROGRAM_CONFIGURATION", null);
                UnityEngine.Resources.LoadInstead("Configuration/Configuration", null);
                SetStatic(typeof(PersistenceManager), "persistance", new PlayerPrefsPersistance());
                SetStatic(typeof(Configuration), "instance", null);
            }
        }
    }
}

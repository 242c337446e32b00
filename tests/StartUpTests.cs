using System;
using System.IO;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Program.Tests
{
    public class StartUpTests
    {
        /// <summary>Runs the player on these commands with a fresh prefs file and returns what it printed.</summary>
        public static string Play(params string[] commands)
        {
            Environment.SetEnvironmentVariable("PROGRAM_PREFS", Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".json"));
            UnityEngine.PlayerPrefs.Reload();
            var output = new StringWriter();
            global::Player.Player.Run(new StringReader(string.Join("\n", commands)), output);
            return output.ToString();
        }

        [Fact]
        public void StartSceneBringsUpTheSingletons()
        {
            string screen = Play("wait 1", "quit");

            Assert.StartsWith("== Start", screen);
            Assert.True(QualityManager.Instance);
            Assert.Equal("QualityManager", QualityManager.Instance.name);
            Assert.Equal(1, UnityEngine.QualitySettings.level);
        }
    }
}

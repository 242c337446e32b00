using System;
using System.Collections.Generic;
using System.IO;
using Assets.Scripts.Controllers.AssetBundles;
using Symphony.Unity.Common.Networking;
using UnityEngine;
using Xunit;

namespace Program.Tests
{
    public class PersistenceTests
    {
        [Fact]
        public void SavedValuesAreReadBackAfterARestart()
        {
            Environment.SetEnvironmentVariable("PROGRAM_PREFS", Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".json"));
            PlayerPrefs.Reload();
            PersistenceManager.SetInt("Tutorial Step 2", 1);
            PersistenceManager.SetFloat("NextLevelProgressBetAd", 0.25f);
            PersistenceManager.SetString("PlayedGamesCoins", "[\"WheelOfFortune\"]");
            PersistenceManager.Save();

            PlayerPrefs.Reload();

            Assert.Equal(1, PersistenceManager.GetInt("Tutorial Step 2", 0));
            Assert.Equal(0.25f, PersistenceManager.GetFloat("NextLevelProgressBetAd", 0f));
            Assert.Equal("[\"WheelOfFortune\"]", PersistenceManager.GetString("PlayedGamesCoins", string.Empty));
            Assert.Equal(-1, PersistenceManager.GetInt("LevepPopupWasShown", -1));
        }

        [Fact]
        public void PlayedMinigamesAndBundleConfigSurviveJson()
        {
            var serializer = new JSONSerializer();
            var played = new List<string> { "WheelOfFortune", "CardsOfFate" };
            string json = serializer.Serialize(played, Newtonsoft.Json.Formatting.None);

            Assert.Equal("[\"WheelOfFortune\",\"CardsOfFate\"]", json);
            Assert.Equal(played, serializer.Deserialize<List<string>>(json));

            var config = new AssetBundlesConfigData();
            config.SceneBundles.Add(new SceneAssetBundleData { Name = "lobby", Path = "bundles/lobby", Version = 3, SceneName = "Lobby" });
            IDataSerializer reader = serializer;
            var read = reader.Deserialize<AssetBundlesConfigData>(serializer.Serialize(config));

            var scene = Assert.Single(read.SceneBundles);
            Assert.Equal(("lobby", "bundles/lobby", 3, "Lobby"), (scene.Name, scene.Path, scene.Version, scene.SceneName));
            Assert.Empty(read.AssetBundles);
        }
    }
}

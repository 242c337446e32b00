using System.IO;
using System.Linq;
using System.Xml.Serialization;
using Slots.GameFlow;
using Xunit;

namespace Program.Tests
{
    public class GameFlowTests
    {
        /// <summary>The game flow as ResourcesManager.LoadGlobalGameFlow reads it from the Configuration asset, set up as GameFlowManager does for the multi-slot game.</summary>
        static GameFlow Load()
        {
            var data = (GameFlowData)new XmlSerializer(typeof(GameFlowData)).Deserialize(new StringReader(Configuration.Instance.gameFlow.text));
            GameFlow gameFlow = data.ToGlobalGameFlow();
            gameFlow.UpdateMultiSlotGames();
            return gameFlow;
        }

        [Fact]
        public void ShippedGameFlowHasTheFourGamesInTheOrderOfTheirUnlockLevels()
        {
            Assert.Equal(GameType.MultiSlot, Configuration.Instance.gameType);
            GameFlow gameFlow = Load();

            Assert.True(gameFlow.IsGamesInitialized);
            Assert.Equal(new[] { ("Mythic Maiden", 1, "MythicMaiden"), ("Angler", 2, "Angler"), ("Starburst", 4, "Starburst"), ("Jack Hammer", 6, "JackHammer") },
                gameFlow.Games.Select(g => (g.Name, g.Level, g.Scene.Name)));
            Assert.All(gameFlow.Games, g => Assert.Equal(HybridLobby.PortalType.LocalGame, g.PortalType));
            Assert.Equal(new[] { 1, 2, 2, 3, 3, 4, 4 }, Enumerable.Range(1, 7).Select(gameFlow.GetUnlockedGamesAmount));
            Assert.Equal("Starburst", gameFlow.GetGamesWithLevel(4).Single().Name);
            Assert.Empty(gameFlow.GetGamesWithLevel(3));
        }

        [Fact]
        public void GetSceneFindsSystemScenesLobbiesAndMinigames()
        {
            GameFlow gameFlow = Load();

            Assert.Equal(new[] { "Lobby1", "Lobby2" }, gameFlow.Lobbies.Select(l => l.Scene.Name));
            Assert.Equal(new[] { "CoinPusher", "FruitNinja", "WheelOfFortune", "CardsOfFate" }, gameFlow.Minigames.Select(m => m.Scene.Name));
            foreach (string name in new[] { Scenes.Loading, Scenes.Doubler, "Lobby2", "CardsOfFate", "JackHammer" })
            {
                Assert.Equal(name, gameFlow.GetScene(name).Name);
            }
            Assert.Null(gameFlow.GetScene("Nowhere"));
            Assert.False(gameFlow.GetScene(Scenes.Loading).HasAssetBundleContainer);
            Assert.Empty(gameFlow.GetScene(Scenes.Loading).AssetBundles);
        }
    }
}

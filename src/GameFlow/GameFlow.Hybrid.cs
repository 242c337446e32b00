using System;
using System.Collections.Generic;
using HybridLobby;

namespace Slots.GameFlow
{
    /// <summary>
    /// The hybrid portals. The hybrid configuration (JSON of HybridConfiguration) lists them in
    /// order: an item's status names its PortalType, a local game is the game flow's game of that
    /// name with its own level, and every other portal unlocks with the portal before it. A Secret
    /// portal within the player's level opens when the bridge offers a secret game; that game is
    /// NewSecretGame, and the unordered secret games are NewUnorderedGames, until the lobby
    /// inserts them.
    /// </summary>
    public partial class GameFlow
    {
        private readonly List<Game> insertedGames = new List<Game>();

        public Game NewSecretGame { get; private set; }

        public List<Game> NewUnorderedGames { get; private set; }

        public void InsertNewSecretGame()
        {
            if (NewSecretGame != null)
            {
                insertedGames.Add(NewSecretGame);
                Games.Add(NewSecretGame);
                NewSecretGame = null;
            }
        }

        public void InsertUnorderedGames()
        {
            insertedGames.AddRange(NewUnorderedGames);
            Games.AddRange(NewUnorderedGames);
            NewUnorderedGames.Clear();
        }

        public void UpdateHybridGames(SlibBridge bridge, int level)
        {
            var serializer = new JSONSerializer();
            var configuration = serializer.Deserialize<HybridConfiguration>(bridge.GetHybridConfiguration());

            var games = new List<Game>();
            int portalLevel = 1;
            foreach (HybridConfigurationItem item in configuration.items)
            {
                Game game = CreateGame(item, portalLevel);
                portalLevel = game.Level;
                games.Add(game);
            }
            foreach (Game insertedGame in insertedGames)
            {
                if (!games.Exists(game => game.PackageId == insertedGame.PackageId))
                {
                    games.Add(insertedGame);
                }
            }
            Games = games;

            string packageName = SlibBridge.GetPackageName();
            NewSecretGame = null;
            Game secretPortal = games.Find(game => game.PortalType == PortalType.Secret && game.Level <= level);
            if (secretPortal != null && bridge.IsSyncSlotAvailable())
            {
                string secretGame = bridge.GetHybridSecretPortal(packageName);
                if (!string.IsNullOrEmpty(secretGame))
                {
                    secretPortal.PortalType = PortalType.SecretUnlocked;
                    NewSecretGame = GetNewGame(serializer.Deserialize<HybridConfigurationItem>(secretGame), level);
                }
            }

            NewUnorderedGames = new List<Game>();
            string unorderedGames = bridge.GetHybridUnorderedSecretPortals(packageName);
            if (!string.IsNullOrEmpty(unorderedGames))
            {
                foreach (HybridConfigurationItem item in serializer.Deserialize<HybridConfiguration>(unorderedGames).items)
                {
                    Game game = GetNewGame(item, level);
                    if (game != null)
                    {
                        NewUnorderedGames.Add(game);
                    }
                }
            }

            IsGamesInitialized = true;
        }

        private Game CreateGame(HybridConfigurationItem item, int level)
        {
            PortalType portalType;
            if (!Enum.TryParse(item.status, true, out portalType))
            {
                portalType = PortalType.AvailableForDownload;
            }

            Game game = null;
            if (portalType == PortalType.LocalGame)
            {
                game = localGames.Find(localGame => localGame.Name == item.name);
            }
            if (game == null)
            {
                game = new Game { Name = item.name, Level = level };
            }

            game.PortalType = portalType;
            game.PackageId = item.pckg;
            game.ImageAsetBundle = item.p_image;
            game.Reward = item.reward;
            game.RewardUnlocked = item.reward_unlocked;
            if (game.Splash == null)
            {
                game.Splash = new Splash { AssetBundle = item.splashUrl, PrefabName = item.splashPrefab };
            }
            return game;
        }

        /// <summary>
        /// The game of that item, unless it is already one of the portals.
        /// </summary>
        private Game GetNewGame(HybridConfigurationItem item, int level)
        {
            if (Games.Exists(game => game.PackageId == item.pckg))
            {
                return null;
            }
            return CreateGame(item, level);
        }
    }
}

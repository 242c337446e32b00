/*
 * Keeps two game lists: localGames, fixed at construction, and Games, which begins as the very
 * same list object and is later replaced, either by UpdateMultiSlotGames or by the hybrid update.
 * Lookups by level (GetGamesWithLevel, GetUnlockedGamesAmount) read Games. GetScene reads
 * localGames, so a portal that is not a local game never yields a scene. IsGamesInitialized stays
 * false until one of the two update methods has run.
 */
using System.Collections.Generic;
using HybridLobby;

namespace Slots.GameFlow
{
    /// <summary>
    /// The game flow: the slot games in the order of their unlock levels, the lobbies, the bonus
    /// minigames and the system scenes (such as "Loading"). In the multi-slot game the games are
    /// the local ones of the game flow file; the hybrid lobby builds its portals from the hybrid
    /// configuration.
    /// </summary>
    public partial class GameFlow
    {
        /// <summary>
        /// The games of the game flow file; unlike Games, this list object is never replaced after
        /// construction.
        /// </summary>
        private readonly List<Game> localGames;
        private readonly Scene[] systemScenes;

        public GameFlow(Scene[] systemScenes, List<Game> games, List<Minigame> minigames, List<Lobby> lobbies)
        {
            this.systemScenes = systemScenes;
            localGames = games;
            // The same reference as localGames, not a copy.
            Games = games;
            Minigames = minigames;
            Lobbies = lobbies;
        }

        public List<Game> Games { get; private set; }

        public bool IsGamesInitialized { get; private set; }

        public List<Lobby> Lobbies { get; private set; }

        public List<Minigame> Minigames { get; private set; }

        /// <summary>
        /// Matches the level exactly: with games at levels 1, 3 and 3, level 3 returns two games
        /// and level 2 returns none.
        /// </summary>
        public List<Game> GetGamesWithLevel(int level)
        {
            var result = new List<Game>();
            foreach (Game game in Games)
            {
                if (game.Level == level)
                {
                    result.Add(game);
                }
            }
            return result;
        }

        /// <summary>
        /// Searches system scenes, then local games, lobbies and minigames, returning the first
        /// scene with that name, or null if none matches.
        /// </summary>
        public Scene GetScene(string name)
        {
            foreach (Scene scene in systemScenes)
            {
                if (scene.Name == name)
                {
                    return scene;
                }
            }
            foreach (Game game in localGames)
            {
                // Local games may have no scene; the check skips them.
                if (game.Scene != null && game.Scene.Name == name)
                {
                    return game.Scene;
                }
            }
            foreach (Lobby lobby in Lobbies)
            {
                if (lobby.Scene.Name == name)
                {
                    return lobby.Scene;
                }
            }
            foreach (Minigame minigame in Minigames)
            {
                if (minigame.Scene.Name == name)
                {
                    return minigame.Scene;
                }
            }
            return null;
        }

        /// <summary>
        /// Counts games whose unlock level is at most the given level: with levels 1, 1, 3 and 5,
        /// level 3 gives 3.
        /// </summary>
        public int GetUnlockedGamesAmount(int level)
        {
            int amount = 0;
            foreach (Game game in Games)
            {
                if (game.Level <= level)
                {
                    ++amount;
                }
            }
            return amount;
        }

        /// <summary>
        /// Marks every local game as LocalGame and makes Games that list again, dropping any hybrid
        /// portals and inserted games from Games.
        /// </summary>
        public void UpdateMultiSlotGames()
        {
            foreach (Game game in localGames)
            {
                game.PortalType = PortalType.LocalGame;
            }
            Games = localGames;
            IsGamesInitialized = true;
        }
    }
}

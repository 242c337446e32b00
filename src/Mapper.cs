/*
 * Extension methods that copy the XML data classes from GameFlowData into Slots.GameFlow entities,
 * one list per array, keeping element order; GameFlowData.ToGlobalGameFlow calls them.
 */
using System.Collections.Generic;
using Slots.GameFlow;

public static class Mapper
{
    public static List<Slots.GameFlow.Lobby> ToEntity(this GameFlowData.Lobby[] lobbiesData)
    {
        var entities = new List<Slots.GameFlow.Lobby>();
        // Each element and its Scene must be non-null, since both are dereferenced.
        foreach (var lobbyData in lobbiesData) entities.Add(lobbyData.ToEntity());
        return entities;
    }

    public static Slots.GameFlow.Lobby ToEntity(this GameFlowData.Lobby lobby)
    {
        var entity = new Slots.GameFlow.Lobby {Name = lobby.Name, Scene = lobby.Scene.ToEntity()};
        return entity;
    }

    public static List<Game> ToEntity(this GameFlowData.Game[] gamesData)
    {
        var entities = new List<Game>();
        foreach (var gameData in gamesData)
        {
            var game = new Game
            {
                Name = gameData.Name,
                Scene = gameData.Scene.ToEntity(),
                Level = gameData.Level
            };
            // Splash is optional and stays unset when the Game element has none, while Scene is
            // required.
            if (gameData.Splash != null)
                game.Splash = gameData.Splash.ToEntity();
            entities.Add(game);
        }
        return entities;
    }

    public static List<Minigame> ToEntity(this GameFlowData.Minigame[] gamesData)
    {
        var entities = new List<Minigame>();
        foreach (var gameData in gamesData)
        {
            // Minigames have no optional parts; the Ad flag copies as parsed.
            var sceneData = gameData.Scene;
            var game = new Minigame
            {
                Name = gameData.Name,
                Scene = sceneData.ToEntity(),
                Ad = gameData.Ad
            };
            entities.Add(game);
        }
        return entities;
    }
}

/*
 * Maps the game-flow XML, a root element holding Game, Lobby, Minigame and Scene elements plus an
 * assetBundles attribute, onto nested classes for XmlSerializer, and converts them into
 * Slots.GameFlow entities. ToGlobalGameFlow builds the system scenes here and hands games,
 * minigames and lobbies to the Mapper extension methods.
 */
using System;
using System.Xml.Serialization;
using Slots.GameFlow;

[Serializable]
[XmlTypeAttribute(AnonymousType = true)]
[XmlRootAttribute(Namespace = "", IsNullable = false, ElementName = "root")]
public class GameFlowData
{
    /// <summary>
    /// Each repeated Game element directly under root becomes one array entry, with no wrapping
    /// element.
    /// </summary>
    [XmlElementAttribute("Game", typeof(Game), Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public Game[] Games;

    [XmlElementAttribute("Lobby", typeof(Lobby), Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public Lobby[] Lobbies;

    [XmlElementAttribute("Minigame", typeof(Minigame), Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public Minigame[] Minigames;

    [XmlElementAttribute("Scene", typeof(Scene), Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public Scene[] SystemScenes;

    [XmlAttributeAttribute("assetBundles")]
    public string AssetBundles;

    [Serializable]
    [XmlTypeAttribute(AnonymousType = true)]
    public class Game
    {
        /// <summary>
        /// Scene and Splash carry no attribute, so they match child elements by field name.
        /// </summary>
        public Scene Scene;

        public Splash Splash;

        [XmlAttributeAttribute(AttributeName = "name")]
        public string Name;

        [XmlAttributeAttribute(AttributeName = "level")]
        public int Level;
    }

    [Serializable]
    [XmlTypeAttribute(AnonymousType = true)]
    public class Lobby
    {
        public Scene Scene;

        [XmlAttributeAttribute(AttributeName = "name")]
        public string Name;
    }

    [Serializable]
    [XmlTypeAttribute(AnonymousType = true)]
    public class Minigame
    {
        public Scene Scene;

        [XmlAttributeAttribute(AttributeName = "name")]
        public string Name;

        [XmlAttributeAttribute(AttributeName = "ad")]
        public bool Ad;
    }

    [Serializable]
    [XmlTypeAttribute(AnonymousType = true)]
    public class Scene
    {
        [XmlAttributeAttribute("assetBundles")]
        public string AssetBundles;

        [XmlAttributeAttribute("assetBundleContainer")]
        public string AssetBundleContainer;

        [XmlAttributeAttribute(AttributeName = "name")]
        public string Name;

        [XmlAttributeAttribute(AttributeName = "ID")]
        public string ID;

        /// <summary>
        /// Turns the raw assetBundles attribute string into an AssetBundleList; the other fields
        /// copy over as they are.
        /// </summary>
        public Slots.GameFlow.Scene ToEntity()
        {
            return new Slots.GameFlow.Scene
            {
                AssetBundleContainer = AssetBundleContainer,
                Name = Name,
                ID = ID,
                AssetBundles = new AssetBundleList(AssetBundles)
            };
        }
    }

    [Serializable]
    [XmlTypeAttribute(AnonymousType = true)]
    public class Splash
    {
        [XmlAttributeAttribute("assetBundle")]
        public string AssetBundle;

        [XmlAttributeAttribute("prefabName")]
        public string PrefabName;

        public Slots.GameFlow.Splash ToEntity()
        {
            return new Slots.GameFlow.Splash {AssetBundle = AssetBundle, PrefabName = PrefabName};
        }
    }
    
    public Slots.GameFlow.GameFlow ToGlobalGameFlow()
    {
        // Mapper iterates these arrays directly, so each must be non-null here, unlike
        // SystemScenes, which GetScenes checks.
        var games = Games.ToEntity();
        var minigames = Minigames.ToEntity();
        var lobbies = Lobbies.ToEntity();
        return new Slots.GameFlow.GameFlow(GetScenes(),games, minigames, lobbies);
    }

    private Slots.GameFlow.Scene[] GetScenes()
    {
        // No Scene elements yields an empty array rather than null.
        var result = new Slots.GameFlow.Scene[0];
        if (SystemScenes != null)
        {
            result = new Slots.GameFlow.Scene[SystemScenes.Length];
            for (var i = 0; i < SystemScenes.Length; i++)
            {
                var scene = SystemScenes[i];
                result[i] = scene.ToEntity();
            }
        }
        return result;
    }
}

/*
 * Chooses and launches minigames as chains of LinearMultyAction steps. Each bonus-game launch
 * picks a scene not yet played in that mode and records it in a played list that is stored per
 * mode. It then loads the scene and drives MinigameController.Instance through ShowBonusGameAction
 * until it reports Hided, then reloads the current game scene. Coins mode finishes by crediting
 * the reported coins. The two played lists are read once in UniqueAwake, then changed in memory
 * and written back on every pick.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DoubleGame;
using Slots.GameFlow;

public class MinigamesManager : BaseGenericSingleton<MinigamesManager>
{
    /// <summary>
    /// GetPlayerGames returns these same list instances, so the rotation logic edits them in place.
    /// </summary>
    private List<string> playedGamesAd;
    private List<string> playedGamesCoins;
    public void ShowBonusGameWithAd()
    {
        var scene = GetBonusGameScene(MinigamesMode.Ad);

        // Ad mode has no coin-crediting step, unlike ShowBonusGameWithPrize. The parameterless
        // LoadScene returns to the current game scene.
        var action = new LinearMultyAction(new LoadScene(scene),
                              new ShowBonusGameAction(MinigamesMode.Ad),
                              new LoadScene());
        action.Execute();
    }

    public void ShowBonusGameWithPrize()
    {
        var scene = GetBonusGameScene(MinigamesMode.Coins);

        // Kept in a variable so the last step can read the Coins value it stored when the minigame
        // hid.
        var bonusGame = new ShowBonusGameAction(MinigamesMode.Coins);
        var action = new LinearMultyAction(new LoadScene(scene),
                              bonusGame,
                              new LoadScene(),
                              new FunctionalityAction(() => AddCoins(bonusGame)));

        action.Execute();
    }

    public void StartDoublerGame(long currentWin)
    {
        // There is no return step here; PlayDoubler reloads the game scene itself when the doubler
        // finishes.
        var action = new LinearMultyAction(new LoadScene("Doubler"),
                              new PlayDoubler(currentWin));
        action.Execute();
    }

    protected override void UniqueAwake()
    {
        base.UniqueAwake();
        playedGamesAd = GetPlayedGames(MinigamesMode.Ad);
        playedGamesCoins = GetPlayedGames(MinigamesMode.Coins);
    }

    private void AddCoins(ShowBonusGameAction bonusGame)
    {
        AddCoins(bonusGame.Coins);
    }

    private void AddCoins(long coins)
    {
        UIBridge.Instance.coinsController.AddCoins(coins, true);
    }
    private string GetBonusGameScene(MinigamesMode mode)
    {
        var loadedGames = GetLoadedeGames(mode);
        var playedGames = GetPlayerGames(mode);
        var notPlayedGames = GetNotPlayedGames(loadedGames, playedGames);

        // CoinPusher is always chosen first while it is unplayed; otherwise a random unplayed
        // scene is picked. Example: with loaded {CoinPusher, A, B} and nothing played, CoinPusher
        // is chosen; once it is played, A or B is chosen at random.
        var scene = notPlayedGames.Contains("CoinPusher") ? "CoinPusher" : MathUtility.SelectRandomValue(notPlayedGames.ToArray());

        // The add goes to the cached field's list. If GetNotPlayedGames has just cleared that
        // list, the new cycle starts with only this scene recorded.
        playedGames.Add(scene);
        SavePlayedGames(playedGames, mode);

        return scene;
    }

    private List<string> GetLoadedeGames(MinigamesMode mode)
    {
        var loadedGames = new List<string>();

        var scenes = GameContext.GameFlow.Minigames;
        var assetsBundlesManager = ResourcesManager.Instance.assetsBundlesManager;

        foreach (var minigame in scenes)
        {
            var scene = minigame.Scene;
            // Coins mode accepts every minigame; Ad mode accepts only those flagged Ad.
            if ((mode == MinigamesMode.Ad && minigame.Ad) || mode == MinigamesMode.Coins)
            {
                // A scene with no asset bundle container counts as available without a bundle
                // check; any other scene counts only when its bundle needs no preloading.
                if (string.IsNullOrEmpty(scene.AssetBundleContainer))
                {
                    loadedGames.Add(scene.Name);
                    continue;
                }

                if (!assetsBundlesManager.IsNeedToPreloadAssetBundle(scene.AssetBundleContainer))
                {
                    loadedGames.Add(scene.Name);
                }
            }
        }
        if (SlibBridge.IsTvMode())
        {
            // In TV mode, FruitNinja is removed from the candidates.
            loadedGames.Remove("FruitNinja");
        }

        return loadedGames;
    }

    private List<string> GetNotPlayedGames(List<string> loadedGames, List<string> playedGames)
    {
        var notPlayedGames = new List<string>();
        foreach (var scene in loadedGames)
        {
            if (!playedGames.Contains(scene))
            {
                notPlayedGames.Add(scene);
            }
        }

        // Once every loaded game has been played, the played list is cleared and the whole loaded
        // list is offered again.
        if (notPlayedGames.Count == 0)
        {
            playedGames.Clear();
            notPlayedGames = loadedGames;
        }
        return notPlayedGames;
    }

    private List<string> GetPlayedGames(MinigamesMode mode)
    {
        List<string> playedGames;
        // A missing key comes back as an empty string and gives an empty list; otherwise the
        // stored value is read as a JSON array of scene names.
        var playedGamesString = PersistenceManager.GetString(GetPlayedGamesKey(mode), string.Empty);
        if (playedGamesString != string.Empty)
        {
             var serializer = new JSONSerializer();
             playedGames = serializer.Deserialize<List<string>>(playedGamesString);
        }
        else
        {
            playedGames = new List<string>();
        }
        return playedGames;
    }

    private string GetPlayedGamesKey(MinigamesMode mode)
    {
        // The enum name goes into the key, giving PlayedGamesAd or PlayedGamesCoins.
        return string.Format("PlayedGames{0}", mode);
    }

    private List<string> GetPlayerGames(MinigamesMode mode)
    {
        switch (mode)
        {
            case MinigamesMode.Coins:
                return playedGamesCoins;           
            case MinigamesMode.Ad:
                return playedGamesAd;
            default:
                throw new ArgumentOutOfRangeException("mode");
        }
    }

    private void SavePlayedGames(List<string> list,MinigamesMode mode)
    {
        var serializer = new JSONSerializer();
        var stringValue = serializer.Serialize(list, Newtonsoft.Json.Formatting.None);
        PersistenceManager.SetString(GetPlayedGamesKey(mode), stringValue);
        // The choice is flushed with Save straight after every pick.
        PersistenceManager.Save();
    }

    /// <summary>
    /// Chain step that loads the named scene, or the current game scene when no name was given. It
    /// continues the chain only after ScenesManager raises LevelLoaded.
    /// </summary>
    public class LoadScene : ExecutingAction
    {
        private readonly ScenesManager controller;
        private readonly string scene;

        public LoadScene()
        {
            controller = ScenesManager.Instance;
        }

        public LoadScene(string scene)
        {
            this.scene = scene;
            controller = ScenesManager.Instance;
        }

        public override void Execute()
        {
            // Subscribed before the load starts, so the LevelLoaded for this load cannot be
            // missed.
            controller.LevelLoaded += SceneLoadingController_LevelLoaded;
            if (string.IsNullOrEmpty(scene))
            {
                controller.LoadCurrentGameScene();   
            }
            else
            {
                controller.LoadScene(scene,false);
            }
        }

        void SceneLoadingController_LevelLoaded()
        {
            // Unsubscribes first so that later scene loads do not trigger this step again.
            controller.LevelLoaded -= SceneLoadingController_LevelLoaded;
            InvokeNextActions();
        }
    }

    /// <summary>
    /// Chain step that starts the current MinigameController in the requested mode. It completes
    /// when the controller raises Hided, and it stores the coins reported.
    /// </summary>
    private class ShowBonusGameAction : ExecutingAction
    {
        private readonly long coins;
        private readonly MinigamesMode currentMode;

        public ShowBonusGameAction(MinigamesMode mode)
        {
            currentMode = mode;
        }

        public long Coins { get; private set;}
        public override void Execute()
        {
            // Instance is set in the controller's Awake, so this depends on the previous step
            // having loaded the minigame scene.
            var advertisementController = MinigameController.Instance;
            advertisementController.Hided += AdvertisementController_Hided;

            switch (currentMode)
            {
                case MinigamesMode.Coins:
                    advertisementController.StartMiniGameWithoutAds();
                    break;
                case MinigamesMode.Ad:
                    advertisementController.StartMiniGameWithAds();
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }  
        }

        void AdvertisementController_Hided(long coinsValue)
        {
            Coins = coinsValue;
            InvokeNextActions();
        }
    }

    /// <summary>
    /// Finds a DoubleGameController under any NGUI UIRoot and starts it with the current win. On
    /// Finish it reloads the current game scene and passes the final coins to
    /// coinsController.FinishDoubler; it does not call InvokeNextActions.
    /// </summary>
    public class PlayDoubler : ExecutingAction
    {
        private readonly long startCoins;
        private long finishCoins;

        public PlayDoubler(long startCoins)
        {
            this.startCoins = startCoins;
        }

        public override void Execute()
        {
            DoubleGameController doublerGame = null;

            // Roots are searched in order and the search stops at the first one with a doubler; if
            // none has one, nothing starts.
            foreach (var currentRoot in UIRoot.list)
            {
                doublerGame = currentRoot.GetComponentInChildren<DoubleGameController>();
                if (doublerGame != null)
                {
                    break;
                }
            }

            if (doublerGame != null)
            {

                doublerGame.StartGame(startCoins, 0);
                doublerGame.Finish += DoublerOnFinish;
            }
        }

        void DoublerOnFinish(object sender, MiniGameFinishEventArgs miniGameFinishEventArgs)
        {
            finishCoins = miniGameFinishEventArgs.Coins;
            // The coins are stored first because they are only credited after the game scene has
            // finished loading.
            ScenesManager.Instance.LevelLoaded += SceneLoadingController_LevelLoaded;
            ScenesManager.Instance.LoadCurrentGameScene();
        }

        void SceneLoadingController_LevelLoaded()
        {
            ScenesManager.Instance.LevelLoaded -= SceneLoadingController_LevelLoaded;
            UIBridge.Instance.coinsController.FinishDoubler(finishCoins);
        }
    }
}

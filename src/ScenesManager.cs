/*
 * Drives scene changes for games and lobbies. A load records the outgoing scene and sets
 * IsLoading, moves to the loading scene (fading the camera when it comes from elsewhere), loads
 * the needed asset bundles, then loads the target scene asynchronously and raises LevelLoaded.
 * While IsLoading is set, load requests are ignored. Start caches the game flow, game logic and
 * popups that the other members use. Update maps Escape to returning from a game to its lobby, or
 * to starting the exit flow from a lobby.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using Slots.GameFlow;

/// <summary>
/// Scenes manager is used for sequential loading of game scenes.
/// </summary>
public class ScenesManager : BaseGenericSingleton<ScenesManager>
{
    #region Fields
    private AdPopup adPopup;

    private ExitConfirmationPopup exitConfirmationPopup;

    private GameFlow gameFlow;

    private GameLogicWrapper gameLogic;

    private Game lastGame;

    /// <summary>
    /// Set only while the target scene loads asynchronously, so LevelLoadingProgress reads 0 at all
    /// other times.
    /// </summary>
    private AsyncOperation levelLoadingAsyncOperation;
    #endregion Fields

    #region Events
    public event Action LevelLoaded;

    public event Action LevelStartLoading;
    #endregion Events

    #region Properties
    public bool IsLoading
    {
        get; private set;
    }

    /// <summary>
    /// True when the loaded scene is the lobby that GetCurrentGameLobby picks for the player's
    /// current level.
    /// </summary>
    public bool IsCorrectLobby
    {
        get
        {
            return LoadedScene == GetCurrentGameLobby();
        }
    }

    public bool IsGame
    {
        get
        {
            string loadedScene = LoadedScene;
            foreach (Game game in gameFlow.Games)
            {
                // Games without a Scene are skipped; names are matched with case-sensitive ordinal
                // Equals.
                if (game.Scene != null && game.Scene.Name.Equals(loadedScene))
                {
                    return true;
                }
            }

            return false;
        }
    }

    public bool IsLobby
    {
        get
        {
            string loadedScene = LoadedScene;
            foreach (Lobby lobby in gameFlow.Lobbies)
            {
                if (lobby.Scene.Name.Equals(loadedScene))
                {
                    return true;
                }
            }

            return false;
        }
    }

    public float LevelLoadingProgress
    {
        get
        {
            if (levelLoadingAsyncOperation != null)
            {
                // Shifts the operation's progress down by 0.1 and clamps it to 0..1: a progress of
                // 0.05 gives 0, 0.5 gives 0.4 and 1.0 gives 0.9.
                return Mathf.Clamp(levelLoadingAsyncOperation.progress - 0.1f, 0, 1);
            }
            return 0;
        }
    }

    public string LoadedScene
    {
        get
        {
            return Application.loadedLevelName;
        }
    }

    public string PreviousScene
    {
        get; private set;
    }
    #endregion Properties

    #region Methods
    /// <summary>
    /// Runs as a coroutine. The fields it fills are read by Update, the load methods and
    /// QuitApplication, so until Start has run those fields are still null.
    /// </summary>
    protected System.Collections.IEnumerator Start()
    {
        gameLogic = GameContext.GameLogic;

        gameFlow = GameContext.GameFlow;

        PopupsManager popupsManager = PopupsManager.Instance;
        adPopup = popupsManager.adPopups.adPopupFullScreen;
        exitConfirmationPopup = popupsManager.exitConfirmationPopup;
        yield return null;// To pass wrappers initialization
    }

    protected void Update()
    {
        // Escape is ignored during a load. In a game it loads the lobby (refreshing the game flow
        // by default), in a lobby it starts the ad-then-confirmation exit flow, and in any other
        // scene nothing happens.
        if (!IsLoading && Input.GetKey(KeyCode.Escape))
        {
            if (IsGame)
            {
                LoadLobby();
            }
            else if (IsLobby)
            {
                QuitApplication();
            }
        }
    }

    public void LoadCurrentGameScene()
    {
        if (!IsLoading)
        {
            // When no game has been chosen yet, the first game in the flow is used and remembered.
            if (lastGame == null)
            {
                lastGame = gameFlow.Games[0];
            }

            LoadGame(lastGame);
        }
    }

    public void LoadGame(Game game)
    {
        if (!IsLoading)
        {
            Scene loadingScene = gameFlow.GetScene(Scenes.Loading);
            Scene gameScene = game.Scene;

            // Steps are listed in load order: mark loading, go to the loading scene, unload
            // minigame bundles, unload the previous game's bundle through SetCurrentGame, load
            // this game's bundles, then load the game scene. The unloads come before
            // LoadAssetBundlesAction, so old bundles are released before the new ones are
            // requested.
            LinearMultyAction action = new LinearMultyAction(
                new FunctionalityAction(StartSceneLoading),
                new CoroutineAction(this, LoadLoadingScene(loadingScene)),
                new FunctionalityAction(UnloadMinigamesAssetBundles),
                new FunctionalityAction(() => SetCurrentGame(game)),
                new LoadAssetBundlesAction(game, ResourcesManager.Instance),
                new CoroutineAction(this, LoadSceneCoroutine(gameScene)));
            action.Execute();
        }
    }

    public void LoadLoading()
    {
        if (!IsLoading)
        {
            Scene loadingScene = gameFlow.GetScene(Scenes.Loading);

            // Only shows the loading scene. IsLoading is cleared by the last step because no
            // LoadSceneCoroutine runs here to clear it.
            LinearMultyAction action = new LinearMultyAction(
                new FunctionalityAction(StartSceneLoading),
                new CoroutineAction(this, LoadLoadingScene(loadingScene)),
                new FunctionalityAction(() => IsLoading = false));
            action.Execute();
        }
    }

    public void LoadLobby(bool updateGameFlow = true, bool forceReload = false)
    {
        if (!IsLoading)
        {
            if (updateGameFlow)
            {
                // The update runs before GetCurrentGameLobby reads gameFlow, so the lobby is
                // chosen from the updated flow.
                GameFlowManager.Instance.UpdateGameFlow();
            }

            string gameLobby = GetCurrentGameLobby();
            LoadScene(gameLobby, forceReload);
        }
    }

    public void LoadScene(string scene, bool forceReload = false)
    {
        if (!IsLoading)
        {
            Logger.LogFormat("Load scene: {0}", LoggerGroups.SCENES, scene);
            // A request for the scene already shown is skipped unless forceReload is set, e.g.
            // LoadLobby(true, true) reloads the current lobby.
            if (LoadedScene != scene || forceReload)
            {
                if (!IsLoading)
                {
                    ExecutingAction action = GetLoadingSceneAction(scene);
                    action.Execute();
                }
            }
        }
    }

    public void QuitApplication()
    {
        // Both checks stop a held Escape, which GetKey reports every frame, from re-showing the ad
        // or starting another wait.
        if (!adPopup.IsShowing && !exitConfirmationPopup.IsShowing)
        {
            adPopup.Show(false, AdPopup.AdShowingMode.Exit, true);
            StartCoroutine(WaitAdPopup());
        }
    }

    public bool TryToLoadNextLobby()
    {
        if (!IsLoading)
        {
            string loadedScene = LoadedScene;
            int lobbiesAmount = gameFlow.Lobbies.Count;
            // Finds the current scene's index among the lobbies and loads the next one. With three
            // lobbies, being in the second loads the third and returns true; being in the third,
            // or in no lobby, returns false.
            for (int i = 0; i < lobbiesAmount; i++)
            {
                Lobby lobby = gameFlow.Lobbies[i];
                if (lobby.Scene.Name.Equals(loadedScene))
                {
                    if (i < lobbiesAmount - 1)
                    {
                        Lobby nextLobby = gameFlow.Lobbies[i + 1];
                        LoadScene(nextLobby.Scene.Name);
                        return true;
                    }
                    break;
                }
            }
        }
        return false;
    }

    public bool TryToLoadPreviousLobby()
    {
        // Has no IsLoading check of its own; LoadScene ignores the request during a load, and true
        // is returned whenever a previous lobby exists.
        string loadedScene = LoadedScene;
        int lobbiesAmount = gameFlow.Lobbies.Count;
        for (int i = 0; i < lobbiesAmount; i++)
        {
            Lobby lobby = gameFlow.Lobbies[i];
            if (lobby.Scene.Name.Equals(loadedScene))
            {
                if (i > 0)
                {
                    Lobby previousLobby = gameFlow.Lobbies[i - 1];
                    LoadScene(previousLobby.Scene.Name);
                    return true;
                }
                break;
            }
        }
        return false;
    }

    /// <summary>
    /// Will be invoked before scene loading.
    /// </summary>
    protected void OnStartLevelLoading()
    {
        if (LevelStartLoading != null)
        {
            LevelStartLoading();
        }
    }

    private IEnumerator FadeCamera(float time)
    {
        Camera mainCamera = Camera.main;
        // With no main camera the coroutine ends at once, with no fade and no wait.
        if (mainCamera != null)
        {
            var gui = mainCamera.GetComponent<GUILayer>();
            if (gui == null)
            {
                mainCamera.gameObject.AddComponent<GUILayer>();
            }

            // The fade object is put on the layer named NGUI and faded to opaque over the given
            // time. After that time has passed, each direct child of the main camera is
            // deactivated.
            GameObject fade = iTween.CameraFadeAdd();
            if (fade != null)
            {
                fade.layer = LayerMask.NameToLayer("NGUI");
                iTween.CameraFadeTo(1, time);
            }
            yield return new WaitForSeconds(time);

            Transform mainTransform = mainCamera.transform;
            if (mainTransform != null)
            {
                foreach (Transform childTransform in mainTransform)
                {
                    if (childTransform != null && childTransform.gameObject != null)
                    {
                        childTransform.gameObject.SetActive(false);
                    }
                }
            }
        }
    }

    private string GetCurrentGameLobby()
    {
        // Gives one lobby per six unlocked games: 1 to 6 unlocked games give index 0 and 7 to 12
        // give index 1. With 0 unlocked, -1 / 6 truncates to 0. The clamp keeps players with more
        // games than the lobbies cover in the last lobby.
        int gamesUnlocked = gameFlow.GetUnlockedGamesAmount(gameLogic.CurrentLevel) - 1;
        List<Lobby> lobbies = gameFlow.Lobbies;
        int lobbyIndex = Mathf.Clamp(gamesUnlocked / 6, 0, lobbies.Count - 1);
        Lobby lobby = lobbies[lobbyIndex];
        return lobby.Scene.Name;
    }

    private ExecutingAction GetLoadingSceneAction(string scene)
    {
        Scene loadingScene = gameFlow.GetScene(Scenes.Loading);
        Scene gameScene = gameFlow.GetScene(scene);

        // Same sequence as LoadGame without the minigame and previous-game unloads; the bundles
        // are loaded for the scene looked up by name.
        LinearMultyAction action = new LinearMultyAction(
            new FunctionalityAction(StartSceneLoading),
            new CoroutineAction(this, LoadLoadingScene(loadingScene)),
            new LoadAssetBundlesAction(gameScene, ResourcesManager.Instance),
            new CoroutineAction(this, LoadSceneCoroutine(gameScene)));
        return action;
    }

    private IEnumerator LoadLoadingScene(Scene loadingScene)
    {
        // When the loading scene is already shown, the fade and the level change are skipped, but
        // unused assets are still released.
        if (!Application.loadedLevelName.Equals(loadingScene.Name))
        {
            yield return StartCoroutine(FadeCamera(0.5f));

            yield return null; // To let fade camera pass

            // Loads synchronously, then polls isLoadingLevel each frame until the level change
            // finishes.
            Application.LoadLevel(loadingScene.Name);

            while (Application.isLoadingLevel)
            {
                yield return null;
            }
        }

        // Yielding the AsyncOperation holds the sequence until the unused assets have been
        // released.
        yield return Resources.UnloadUnusedAssets();

        yield return null;
        yield return new WaitForEndOfFrame();
    }

    private IEnumerator LoadSceneCoroutine(Scene scene)
    {
        // Stored so LevelLoadingProgress can report on the operation while this coroutine waits
        // for it.
        levelLoadingAsyncOperation = Application.LoadLevelAsync(scene.Name);
        yield return levelLoadingAsyncOperation;

        yield return null;
        yield return new WaitForEndOfFrame();
        // LevelLoaded fires while IsLoading is still true, so a handler that calls LoadScene or
        // LoadLobby is ignored.
        OnLevelLoaded();
        levelLoadingAsyncOperation = null;
        IsLoading = false;
    }

    private void OnLevelLoaded()
    {
        if (LevelLoaded != null)
        {
            LevelLoaded();
        }
    }

    private void SetCurrentGame(Game game)
    {
        // The previous game's container is unloaded only when switching to a different game that
        // has one; loading the same game again keeps its bundle.
        if (lastGame != game && lastGame != null && lastGame.Scene.HasAssetBundleContainer)
        {
            UnloadBundle(lastGame.Scene.AssetBundleContainer);
        }
        lastGame = game;
    }

    private void StartSceneLoading()
    {
        // PreviousScene never records the loading scene, so it still names the last real scene
        // when a load starts from the loading screen.
        if (LoadedScene != gameFlow.GetScene(Scenes.Loading).Name)
        {
            PreviousScene = LoadedScene;
        }
        IsLoading = true;
        OnStartLevelLoading();
    }

    private void UnloadBundle(string assetBundleName)
    {
        ResourcesManager.Instance.assetsBundlesManager.UnloadBundle(assetBundleName);
    }

    private void UnloadMinigamesAssetBundles()
    {
        // Each minigame scene that has a container has its bundle unloaded before a game loads.
        List<Minigame> minigames = gameFlow.Minigames;
        AssetsBundlesManager bundlesManager = ResourcesManager.Instance.assetsBundlesManager;
        foreach (Minigame minigame in minigames)
        {
            if (minigame.Scene.HasAssetBundleContainer)
            {
                bundlesManager.UnloadBundle(minigame.Scene.AssetBundleContainer);
            }
        }
    }

    private IEnumerator WaitAdPopup()
    {
        // Polls once per frame; the exit confirmation appears only after the ad popup has closed.
        while (adPopup.IsShowing)
        {
            yield return null;
        }

        exitConfirmationPopup.Show();
    }
    #endregion
}

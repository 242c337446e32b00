/*
 * Holds the app-wide singleton that reads a remote JSON configuration once SlibBridge is ready,
 * and uses it to set the app mode and, on first run only, the minigames mode. Start polls the
 * bridge every frame, then SetApplicationMode parses the string pairs and hands them to SetMode
 * and SetAdPart. For hybrid games, OnApplicationPause quits on pause when QuitOnPause is set.
 * After a pause, a resume reloads the lobby when PersistenceManager.RefreshData returns true.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ApplicationManager : BaseGenericSingleton<ApplicationManager>
{
    public enum Mode
    {
        prch = 0,
        ads  = 1
    }
    public Mode CurrentMode { get; private set; }

    public bool QuitOnPause { get; set; }

    /// <summary>
    /// Ensures the reload only follows a pause this object saw, not a resume event on its own.
    /// </summary>
    bool isPaused = false;

    protected void OnApplicationPause(bool pause)
    {

        if (Configuration.Instance.gameType == GameType.Hybrid)
        {
            if (pause)
            {
                isPaused = true;

                if (QuitOnPause)
                {
                    Quit();
                }
            }
            else
            {
                if (isPaused)
                {
                    isPaused = false;
                    if (PersistenceManager.RefreshData())
                    {
                        GameContext.GameLogic = null;
                        BaseGenericSingleton<ScenesManager>.Instance.LoadLobby(true, true);
                    }
                }
            }
        }
    }

    protected IEnumerator Start()
    {
        while (!SlibBridge.IsComponentReady())
        {
            yield return null;
        }

        SetApplicationMode();
    }

    public void Quit()
    {
        Application.Quit();
    }

    protected override void UniqueAwake()
    {
        base.UniqueAwake();

        Application.runInBackground = true;
        // Quitting on pause is the default; setting QuitOnPause to false keeps the app alive in
        // the background.
        QuitOnPause                 = true;
    }

    void SetAdPart(Dictionary<string, string> config)
    {
        // The saved WasAdPartSet flag makes the ad-or-purchase draw happen only once; later runs
        // skip it entirely.
        var wasAdPartSet = PersistenceManager.GetInt("WasAdPartSet", 0);
        if (wasAdPartSet == 0)
        {
            string data;
            int adPart = 0;
            // A missing adpart key leaves adPart at 0, and an unparseable value is forced to 0,
            // which always picks the purchase flow.
            if (config.TryGetValue("adpart", out data) && !int.TryParse(data, out adPart))
            {
                adPart = 0;
            }

            MinigamesMode minigamesMode;
            // adpart works as a percentage: with 30, Random.Range(0, 100) falls below 30 about 30%
            // of the time and chooses ads plus coins.
            if (adPart != 0 && Random.Range(0f, 100f) < adPart)
            {
                minigamesMode = MinigamesMode.AdAndCoins;
                SlibBridge.SendEvent("ad_flow", 0L);
            }
            else
            {
                minigamesMode = MinigamesMode.Coins;
                SlibBridge.SendEvent("purchases_flow", 0L);
            }
            GameContext.GameLogic.MinigamesMode = minigamesMode;
            PersistenceManager.SetInt("WasAdPartSet", 1);
            PersistenceManager.Save();
        }

    }

    void SetApplicationMode()
    {
        string additionalConfig = SlibBridge.GetAdditionalConfig();

        if (!string.IsNullOrEmpty(additionalConfig))
        {
            JSONSerializer serializer = new JSONSerializer();

            Dictionary<string, string> config = serializer.Deserialize<Dictionary<string, string>>(additionalConfig);

            SetMode(config);
            SetAdPart(config);
        }
    }

    private void SetMode(Dictionary<string, string> config)
    {
        string data;
        if (config.TryGetValue("mode", out data))
        {
            // Values other than prch or ads leave CurrentMode unchanged, and its default is prch.
            switch (data)
            {
                case "prch": CurrentMode = Mode.prch;
                    break;
                case "ads": CurrentMode = Mode.ads;
                    break;
            }
        }
    }

}

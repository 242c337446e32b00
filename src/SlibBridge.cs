/*
 * Wraps static calls into a native Android Java class and builds several features on them: a
 * persisted bet-ad schedule, asset-caching callbacks and preloading of sync game info. Native
 * calls go through CallStatic, CallStaticBool and CallStaticString, which skip the native side in
 * the editor and turn exceptions into an error event plus a log entry. Start subscribes to
 * LevelLoaded, reads the bet-ad schedule and polls every second until components report ready,
 * then preloads. LoadSyncInfo waits for sync, then deserializes the info and loads its textures,
 * using the default name and textures as fallbacks.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Symphony.Unity.Common.Networking;
using UnityEngine;

/// <summary>
///     Provides connection with native layer.
/// </summary>
public class SlibBridge : BaseGenericSingleton<SlibBridge>
{
    #region Static Fields

    /// <summary>
    /// Created on first use by the AndroidJavaClass property and shared by every static call.
    /// </summary>
    private static AndroidJavaClass androidJavaClass;

    #endregion

    #region Fields

    public string defaultGameName;
    public Texture2D defaultSplash;
    public Texture2D defaultTexture;
    private SyncGameInfo currentSyncInfo;
    private IEnumerator loadSyncInfoCoroutine;

    /// <summary>
    /// Set while a preload is pending and cleared once LoadSyncInfo sees sync ready; if it is still
    /// set when the app resumes, the preload is restarted.
    /// </summary>
    private bool needToPreloadAfterUnpause;
    /// <summary>
    /// Set by PreloadSync and reset by LaunchSync; it keeps the startup coroutine and the
    /// LevelLoaded handler from preloading a second time.
    /// </summary>
    private bool preloadStarted;
    /// <summary>
    /// Level and progress fraction at which the next bet ad becomes due; both are persisted under
    /// NextLevelBetAd and NextLevelProgressBetAd.
    /// </summary>
    private int nextLevelBetAd;
    private float nextLevelProgressBetAd;

    #endregion

    #region Public Events

    public event Action<CacheAssetData> AssetCached;

    #endregion

    #region Public Properties

    public SyncGameInfo LastSyncInfo
    {
        get; private set;
    }

    public bool IsNeedToShowAdAfterStart
    {
        get; private set;
    }

    #endregion

    #region Properties

    private SyncGameInfo CurrentSyncInfo
    {
        get
        {
            return currentSyncInfo;
        }

        // Setting null clears only the current value; LastSyncInfo keeps the most recent non-null
        // info, including one that ClearCurrentSync has since disposed.
        set
        {
            currentSyncInfo = value;
            if (value != null)
            {
                LastSyncInfo = value;
            }
        }
    }

    #endregion

    #region Methods

    protected void OnApplicationPause(bool pauseStatus)
    {
        // Only the resume transition matters. The flag is cleared first, and PreloadSync sets it
        // again if it runs; that happens only when the native sync is not ready yet.
        if (!pauseStatus)
        {
            if (needToPreloadAfterUnpause)
            {
                needToPreloadAfterUnpause = false;
                if (!IsSyncReady())
                {
                    PreloadSync();
                }
            }
        }
    }

    /// <summary>
    ///     Use this for initialization.
    /// </summary>
    protected void Start()
    {
        ScenesManager scenesManager = ScenesManager.Instance;
        scenesManager.LevelLoaded += ScenesManager_LevelLoaded;

        ReadBetAdParams();

        // Holds the native IsNotificationSync answer taken at startup; in the editor
        // CallStaticBool makes it true.
        IsNeedToShowAdAfterStart = IsNotificationSync();
        
        StartCoroutine(InitializeAndStartPreload());
    }

    #endregion

    #region Public Methods and Operators

    public static string GetAdditionalConfig()
    {
        return CallStaticString("GetAdditionalConfig");
    }

    public bool IsSlotMode()
    {
        return CallStaticBool("Is_SlotMode");
    }

    public string GetGhcnf()
    {
        return CallStaticString("GetGHCNF");
    }

    public void PushGhcnf(string data)
    {
        CallStatic("PushGHCNF", true, data);
    }

    public static bool IsHybridConfigurationReady()
    {
        return CallStaticBool("IsHCNF_Ready");
    }

    public void LaunchPckg(string pckg)
    {
        // The event name is "hybrid_app_cold_start_" followed by the package, sent before the
        // native launch.
        SendEventFormat("hybrid_app_cold_start_{0}", pckg);
        CallStatic("LaunchPckg", true, pckg);
    }

    public string GetAssetLocalUrl(string assetName)
    {
        return CallStaticString("GetAsset_URL", assetName);
    }

    public void CacheAsset(string assetName, string assetUrl)
    {
        CallStatic("CacheAsset", true, assetName, assetUrl);
    }

    public void OnAssetLoaded(string item)
    {
        IDataSerializer serializer = new JSONSerializer();
        CacheAssetNativeData data = serializer.Deserialize<CacheAssetNativeData>(item);
        // Maps the native JSON fields onto CacheAssetData: asset_reason becomes Error, and
        // HasError is the negation of asset_success.
        CacheAssetData res = new CacheAssetData { AssetName = data.asset_name, LocalUrl = data.asset_url, Error = data.asset_reason, HasError = !data.asset_success };
        OnAssetCached(res);
    }

    public string GetHybridUnorderedSecretPortals(string packageName)
    {
        return CallStaticString("GetUnorderedSync", packageName);
    }

    public string GetHybridSecretPortal(string packageName)
    {
        return CallStaticString("GetSyncSlot", packageName);
    }

    public bool IsSyncSlotAvailable()
    {
        return CallStaticBool("IsSyncSlotAvailable");
    }

    public string GetHybridConfiguration()
    {
        return CallStaticString("GetHCNF");
    }

    public bool IsNeedToShowBetAd()
    {
        Diamonds logic = GameContext.GameLogic.Diamonds;
        // Due once the player is past the scheduled level, or on that level with progress at or
        // beyond the scheduled fraction. With 5 and 0.4, level 4 gives false, level 5 at 0.5 gives
        // true, and level 6 gives true.
        if (nextLevelBetAd < logic.CurrentLevel)
        {
            return true;
        }
        if (nextLevelBetAd == logic.CurrentLevel && nextLevelProgressBetAd <= logic.LevelProgress)
        {
            return true;
        }
        return false;
    }

    public void RegenerateBetAd()
    {
        Diamonds logic = GameContext.GameLogic.Diamonds;
        // The next ad is scheduled one level ahead, at a random progress between 0.1 and 0.9. Both
        // values are persisted so the schedule carries over to later sessions.
        nextLevelBetAd = logic.CurrentLevel + 1;
        nextLevelProgressBetAd = UnityEngine.Random.Range(0.1f, 0.9f);

        PersistenceManager.SetInt("NextLevelBetAd", nextLevelBetAd);
        PersistenceManager.SetFloat("NextLevelProgressBetAd", nextLevelProgressBetAd);
    }

    public static void LevelTwoAcheved()
    {
        CallStatic("LevelTwoAcheved", true);
    }

    public static string GetPackageName()
    {
        return CallStaticString("GetPackageName");
    }

    public static void SendAfEvent(string eventName, string sumPaid = "")
    {
        // The native AF event call comes first; the same name is then reported through SendEvent.
        CallStatic("SendAF_Event", true, eventName, sumPaid);
        SendEvent(eventName);
    }

    public static bool IsNotificationSync()
    {
        return CallStaticBool("IsNotificationSync");
    }

    /// <summary>
    /// Initializes bridge component.
    /// </summary>
    public static void Initialize()
    {
    }

    public static bool IsTvMode()
    {
        return false;
    }

    public static bool IsSyncReady()
    {
        return CallStaticBool("IsSyncReady");
    }

    public static void LaunchRater()
    {
        CallStatic("LaunchRater", true);
    }

    public void LaunchSync(bool startPreload)
    {
        // Starting a native sync discards the current info and allows a new preload. With
        // startPreload set, the next resume calls PreloadSync through OnApplicationPause, unless
        // sync is already ready.
        CallStatic("LaunchSync", true);

        preloadStarted = false;
        ClearCurrentSync();
        needToPreloadAfterUnpause = startPreload;
    }

    public static void SendEvent(string eventName, long optInfo = 0)
    {
        // Passes false for sendError, so a failed event send does not try to report itself through
        // this same method.
        CallStatic("SendEvent", false, eventName, optInfo);
    }

    public static void SendEventFormat(string message, params object[] arguments)
    {
        SendEvent(String.Format(message, arguments));
    }

    /// <summary>
    ///     Indicator that show is native components fully initialized or not.
    /// </summary>
    /// <returns>True if are ready, false otherwise.</returns>
    public static bool IsComponentReady()
    {
        // IsGoogleTagManagerReady must be true in all cases, and hybrid games also need the hybrid
        // configuration. In the editor every CallStaticBool answers true, so this returns true.
        if (IsGoogleTagManagerReady())
        {
            if (Configuration.Instance.gameType == GameType.Hybrid)
            {
                if (IsHybridConfigurationReady())
                {
                    return true;
                }
            }
            else
            {
                return true;
            }
        }

        return false;
    }

    public bool IsSyncDataReady(bool withTexture, bool withSplash)
    {
        // False when there is no info. Otherwise each requested texture must be present; for
        // example, (true, false) ignores a missing splash.
        bool res = true;
        if (CurrentSyncInfo != null)
        {
            if (CurrentSyncInfo.texture == null && withTexture)
            {
                res = false;
            }

            if (CurrentSyncInfo.splashTexture == null && withSplash)
            {
                res = false;
            }
        }
        else
        {
            res = false;
        }

        return res;
    }

    #endregion

    #region Methods

    private void OnAssetCached(CacheAssetData data)
    {
        if (AssetCached != null)
        {
            AssetCached(data);
        }
    }

    private IEnumerator InitializeAndStartPreload()
    {
        Initialize();

        // Initialize is empty, and the do-while waits a second before its first check, so a
        // preload starts no sooner than one second after Start.
        do
        {
            yield return new WaitForSeconds(1);
        } while (!IsComponentReady());

        // LevelLoaded may already have started a preload while this coroutine was waiting.
        if (!preloadStarted)
        {
            PreloadSync();
        }
    }

    /// <summary>
    ///     Indicator that show is native components fully initialized or not.
    /// </summary>
    /// <returns>True if are ready, false otherwise.</returns>
    private static bool IsGoogleTagManagerReady()
    {
        return CallStaticBool("IsGTMReady");
    }

    private void DeserealizeAndLoadTexture(string info)
    {
        if (!String.IsNullOrEmpty(info))
        {
            var serializer = new JSONSerializer();
            try
            {
                // On a parse failure an event is sent and the defaults are used; the name check
                // below runs on either result.
                CurrentSyncInfo = serializer.Deserialize<SyncGameInfo>(info);
            }
            catch (Exception)
            {
                SendEvent("Failed to deserialize json", 113);
                CurrentSyncInfo = GetDefaultSyncInfo();
            }

            if (String.IsNullOrEmpty(CurrentSyncInfo.name))
            {
                SendEvent("Name is null or empty", 114);
                CurrentSyncInfo.name = defaultGameName;
            }

            // Load runs for both parsed and fallback info; the empty-string branch below assigns
            // defaults without calling Load.
            CurrentSyncInfo.Load(this, defaultTexture, defaultSplash);
        }
        else
        {
            SendEvent("Sync info is null or empty", 112);
            CurrentSyncInfo = GetDefaultSyncInfo();
        }
    }

    private SyncGameInfo GetDefaultSyncInfo()
    {
        return new SyncGameInfo { texture = defaultTexture, name = defaultGameName, splashTexture = defaultSplash };
    }

    private void ClearCurrentSync()
    {
        if (CurrentSyncInfo != null)
        {
            CurrentSyncInfo.Dispose();

            CurrentSyncInfo = null;
        }
    }

    private void PreloadSync()
    {
        // Does nothing until components are ready. It then marks the preload as started and
        // pending, drops the old info and asks the native side to preload. LoadSyncInfo is
        // restarted so that only one polling coroutine runs.
        if (IsComponentReady())
        {
            preloadStarted = true;

            ClearCurrentSync();
            needToPreloadAfterUnpause = true;

            CallNativePreloadFunction();

            if (loadSyncInfoCoroutine != null)
            {
                StopCoroutine(loadSyncInfoCoroutine);
            }
            loadSyncInfoCoroutine = LoadSyncInfo();
            StartCoroutine(loadSyncInfoCoroutine);
        }
    }

    private void CallNativePreloadFunction()
    {
        CallStatic("PreloadSync", true);
    }

    private void ScenesManager_LevelLoaded()
    {
        // Every loaded level retries until a preload has started, e.g. when components were not
        // ready at startup.
        if (!preloadStarted)
        {
            PreloadSync();
        }
    }

    private void ReadBetAdParams()
    {
        nextLevelBetAd = PersistenceManager.GetInt("NextLevelBetAd", -1);
        nextLevelProgressBetAd = PersistenceManager.GetFloat("NextLevelProgressBetAd", 0);

        // -1 means no schedule is stored. A first schedule targets the current level when it is
        // above 1, and level 2 otherwise, at a random progress, and is persisted at once. If
        // GameLogic is null, the value stays -1.
        if (nextLevelBetAd == -1 && GameContext.GameLogic != null)
        {
            Diamonds logic = GameContext.GameLogic.Diamonds;
            if (logic.CurrentLevel > 1)
            {
                nextLevelBetAd = logic.CurrentLevel;
            }
            else
            {
                nextLevelBetAd = 2;
            }

            nextLevelProgressBetAd = UnityEngine.Random.Range(0.1f, 0.9f);

            PersistenceManager.SetInt("NextLevelBetAd", nextLevelBetAd);
            PersistenceManager.SetFloat("NextLevelProgressBetAd", nextLevelProgressBetAd);
        }
    }

    private static string GetAdditionalSyncInfo()
    {
        return CallStaticString("GetAdditionalSyncInfo");
    }

    private IEnumerator LoadSyncInfo()
    {
        while (!IsSyncReady())
        {
            yield return new WaitForSeconds(1);
        }

        // Cleared before the info is read, so a resume after this point does not start another
        // preload.
        needToPreloadAfterUnpause = false;

        string info = GetAdditionalSyncInfo();
        DeserealizeAndLoadTexture(info);
    }

    private static void CallStatic(string methodName, bool sendError, params object[] args)
    {
        if (!Application.isEditor)
        {
            try
            {
                // The native return value is ignored; exceptions are caught and reported only when
                // sendError is true.
                AndroidJavaClass.CallStatic(methodName, args);
            }
            catch (Exception e)
            {
                if (sendError)
                {
                    SendEvent("error during slib bridge function call", 100);
                    Logger.LogError(e.Message, LoggerGroups.UNGROUPED);
                }
            }
        }
    }

    private static bool CallStaticBool(string methodName, params object[] args)
    {
        if (!Application.isEditor)
        {
            try
            {
                // The native side returns an int, and any positive value means true. Outside the
                // editor a failed call gives false; in the editor every check gives true.
                return AndroidJavaClass.CallStatic<int>(methodName, args) > 0;
            }
            catch (Exception e)
            {
                SendEvent("error during slib bridge function call", 100);
                Logger.LogError(e.Message, LoggerGroups.UNGROUPED);
                return false;
            }
        }

        return true;
    }

    private static AndroidJavaClass AndroidJavaClass
    {
        get
        {
            if (androidJavaClass == null)
            {
                androidJavaClass = new AndroidJavaClass("com.symphonyapps.slib.Bridge");
            }

            return androidJavaClass;
        }
    }

    private static string CallStaticString(string methodName, params object[] args)
    {
        if (!Application.isEditor)
        {
            try
            {
                return AndroidJavaClass.CallStatic<string>(methodName, args);
            }
            catch (Exception e)
            {
                SendEvent("error during slib bridge function call", 100);
                Logger.LogError(e.Message, LoggerGroups.UNGROUPED);
            }
        }

        // Reached in the editor and after a failed call, so callers get an empty string rather
        // than an exception.
        return string.Empty;
    }
    #endregion

    public class CacheAssetNativeData
    {
        /// <summary>
        /// Field names match the keys in the native JSON, since OnAssetLoaded deserializes the
        /// callback string directly into this type.
        /// </summary>
        public string asset_name;
        public string asset_reason;

        public bool asset_success;

        public string asset_url;
    }
}

/*
 * Registers bundle descriptions by name and then loads them on request in a coroutine, reporting
 * progress and completion through events. State is shared by four collections: bundlesData holds
 * every known bundle, loadingBundles those whose coroutine runs, loadedBundles the finished ones,
 * and cachedBundles those needing no preload. Until Initialize runs, every name counts as unknown.
 * A caller calls LoadAssetBundle and waits for AssetBundleLoaded with that name before calling
 * LoadAssetFromAssetBundleAsync.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Loads the asset bundles of the asset bundles config through Loader, keeps the loaded ones
/// until they are unloaded, and loads assets from them. A bundle needs preloading (a download
/// before it can be used) until it has been loaded once, unless it ships with the application
/// (Configuration.localAssetBundles).
/// </summary>
public class AssetsBundlesManager : MonoBehaviour
{
    private readonly Dictionary<string, AssetBundleData> bundlesData = new Dictionary<string, AssetBundleData>();
    private readonly HashSet<string> cachedBundles = new HashSet<string>();
    private readonly Dictionary<string, AssetBundle> loadedBundles = new Dictionary<string, AssetBundle>();
    private readonly HashSet<string> loadingBundles = new HashSet<string>();

    public event EventHandler<LoadAssetBundleEventArgs> AssetBundleLoaded;

    public event EventHandler<LoadAssetBundleProgressEventArgs> AssetBundleLoadProgress;

    public void Initialize(AssetBundlesConfigData config)
    {
        config.Cleanup();
        foreach (AssetBundleData data in config.AssetBundles)
        {
            // Scene bundles are added after asset bundles, so a scene bundle with the same name
            // replaces the earlier entry.
            bundlesData[data.Name] = data;
        }
        foreach (AssetBundleData data in config.SceneBundles)
        {
            bundlesData[data.Name] = data;
        }

        string[] localAssetBundles = Configuration.Instance.localAssetBundles;
        if (localAssetBundles != null)
        {
            cachedBundles.UnionWith(localAssetBundles);
        }
    }

    public bool IsAssetBundleNeedToBeLoaded(string assetBundleName)
    {
        // Gives false for a null, empty or unregistered name as well as for a loaded one, so false
        // alone does not mean the bundle can be used.
        return !string.IsNullOrEmpty(assetBundleName) && bundlesData.ContainsKey(assetBundleName)
               && !loadedBundles.ContainsKey(assetBundleName);
    }

    public bool IsNeedToPreloadAssetBundle(string assetBundleName)
    {
        return IsAssetBundleNeedToBeLoaded(assetBundleName) && !cachedBundles.Contains(assetBundleName);
    }

    public void LoadAssetBundle(string assetBundleName)
    {
        // The unknown and already-loaded branches answer at once through AssetBundleLoaded: an
        // unknown name gets an error message, and a loaded one gets a null error.
        if (string.IsNullOrEmpty(assetBundleName) || !bundlesData.ContainsKey(assetBundleName))
        {
            OnAssetBundleLoaded(assetBundleName, string.Format("Unknown asset bundle {0}", assetBundleName));
        }
        else if (loadedBundles.ContainsKey(assetBundleName))
        {
            OnAssetBundleLoaded(assetBundleName, null);
        }
        else if (loadingBundles.Add(assetBundleName))
        {
            StartCoroutine(LoadAssetBundleCoroutine(bundlesData[assetBundleName]));
        }
    }

    public AssetBundleRequest LoadAssetFromAssetBundleAsync(string assetName, string assetBundleName, Type type)
    {
        AssetBundle assetBundle;
        if (!string.IsNullOrEmpty(assetBundleName) && loadedBundles.TryGetValue(assetBundleName, out assetBundle) && assetBundle != null)
        {
            return assetBundle.LoadAsync(assetName, type);
        }
        return null;
    }

    public void UnloadBundle(string assetBundleName)
    {
        AssetBundle assetBundle;
        if (!string.IsNullOrEmpty(assetBundleName) && loadedBundles.TryGetValue(assetBundleName, out assetBundle))
        {
            if (assetBundle != null)
            {
                assetBundle.Unload(false);
            }
            // The name stays in cachedBundles, so loading it again after an unload no longer
            // counts as needing a preload.
            loadedBundles.Remove(assetBundleName);
        }
    }

    private IEnumerator LoadAssetBundleCoroutine(AssetBundleData data)
    {
        string error;
        // An empty RootPath means a download by URL and version; otherwise the bundle is read from
        // RootPath joined with its bundle path.
        using (Loader loader = string.IsNullOrEmpty(data.RootPath)
            ? new Loader(data.GetUrl(), data.Version)
            : new Loader(data.RootPath + data.GetBundlePath()))
        {
            while (!loader.IsDone)
            {
                OnAssetBundleLoadProgress(data.Name, loader.Progress);
                yield return null;
            }

            error = loader.Error;
            if (string.IsNullOrEmpty(error))
            {
                // On error nothing is stored, so the bundle still counts as needing to be loaded.
                loadedBundles[data.Name] = loader.AssetBundle;
                cachedBundles.Add(data.Name);
            }
        }

        // The name leaves loadingBundles before the event fires, so a handler that calls
        // LoadAssetBundle after a failure starts a fresh load, and after success gets the
        // immediate answer.
        loadingBundles.Remove(data.Name);
        OnAssetBundleLoaded(data.Name, error);
    }

    private void OnAssetBundleLoaded(string assetBundleName, string error)
    {
        EventHandler<LoadAssetBundleEventArgs> handler = AssetBundleLoaded;
        if (handler != null)
        {
            handler(this, new LoadAssetBundleEventArgs(assetBundleName, error));
        }
    }

    private void OnAssetBundleLoadProgress(string assetBundleName, float progress)
    {
        EventHandler<LoadAssetBundleProgressEventArgs> handler = AssetBundleLoadProgress;
        if (handler != null)
        {
            handler(this, new LoadAssetBundleProgressEventArgs(assetBundleName, progress));
        }
    }
}

/*
 * Wraps a WWW load of an asset bundle. The single-argument constructor loads a local URL directly.
 * The versioned constructor in Hybrid mode asks SlibBridge for a local copy under a
 * version-prefixed name; if there is none, it subscribes to AssetCached, requests caching and
 * creates the WWW only when a matching event arrives without error. Other modes use Unity's cache.
 * The properties read the WWW when one exists, otherwise the cache result.
 */
using System;
using System.IO;
using UnityEngine;

public class Loader : IDisposable
{
    private readonly string assetName;
    private readonly SlibBridge bridge;
    /// <summary>
    /// Set only by the matching AssetCached event.
    /// </summary>
    private CacheAssetData data;

    private WWW www;

    public Loader(string localUrl)
    {
        www = new WWW(localUrl);
    }

    public Loader(string url, int version)
    {
        assetName = GetAssetName(url, version);

        bridge = BaseGenericSingleton<SlibBridge>.Instance;

        if (Configuration.Instance.gameType == GameType.Hybrid)
        {
            var assetLocalUrl = bridge.GetAssetLocalUrl(assetName);

            if (!string.IsNullOrEmpty(assetLocalUrl))
            {
                www = new WWW(assetLocalUrl);
            }
            else
            {        
                bridge.AssetCached += BridgeOnAssetCached;
                bridge.CacheAsset(assetName, url);
            }
        }
        else
        {
            www = WWW.LoadFromCacheOrDownload(url, version);
        }
    }

    public static void CacheAsset(string url, int version)
    {
        var assetName = GetAssetName(url, version);
        BaseGenericSingleton<SlibBridge>.Instance.CacheAsset(assetName, url);
    }

    public AssetBundle AssetBundle
    {
        get
        {
            // Null while the WWW has not been created yet.
            return  www != null ? www.assetBundle : null;
        }
    }

    public string Error
    {
        get
        {
            if (www != null)
                return www.error;

            return data != null ? data.Error : null;
        }
    }

    public bool IsDone
    {
        get
        {
            if (www != null)
                return www.isDone;

            // Without a WWW, the loader counts as done only when caching reported an error, so a
            // waiting caller stops on failure.
            return data != null && data.HasError;
        }
    }

    public float Progress
    {
        get
        {
            if (www != null)
                return www.progress;
            
            // Reports 0 while waiting for the asset to be cached.
            return 0;
        }
    }

    public void Dispose()
    {
        if (www != null)
        {
            www.Dispose();
            www = null;
        }

        if (bridge != null)
            bridge.AssetCached -= BridgeOnAssetCached;
    }

    public static string GetAssetName(string url, int version)
    {
        // Only the URL path is used, so the query is dropped; a relative URL throws
        // UriFormatException.
        var uri = new Uri(url);
        var assetName = Path.GetFileName(uri.AbsolutePath);        
        // A path ending in /bundles/level1.unity3d with version 3 gives 3_level1.unity3d.
        var cacheName = string.Format("{0}_{1}", version, assetName);
        return cacheName;
    }

    private void BridgeOnAssetCached(CacheAssetData cacheAssetData)
    {
        // Events for other assets are ignored; the handler unsubscribes after the first match.
        if (cacheAssetData.AssetName == assetName)
        {
            data = cacheAssetData;

            if (!cacheAssetData.HasError)
            {
                www = new WWW(cacheAssetData.LocalUrl);
            }

            bridge.AssetCached -= BridgeOnAssetCached;
        }        
    }
}

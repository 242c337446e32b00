using System;

/// <summary>
/// Base class for all asset bundle records.
/// </summary>
[Serializable]
public class AssetBundleData : IComparable
{
    private string url;

    public AssetBundleData()
    {
    }

    public AssetBundleData(string url)
    {
        this.url = url;
    }

    /// <summary>
    /// List of game object assets to load from asset asset bundle.
    /// </summary>
    public string[] IncludeAssets
    {
        set; get;
    }

    /// <summary>
    /// Name of asset bundle.
    /// </summary>
    public string Name
    {
        set; get;
    }

    /// <summary>
    /// Relative path to asset bundle file.
    /// </summary>
    public string Path
    {
        set; get;
    }

    /// <summary>
    /// Path to client asset bundles. Used to load asset bundles from file instead of remote resource.
    /// </summary>
    public string RootPath
    {
        set;
        get;
    }

    public int Version
    {
        set;
        get;
    }

    public int CompareTo(object obj)
    {
        var data = obj as AssetBundleData;
        if (data != null)
        {
            return String.Compare(Name, data.Name, StringComparison.Ordinal);
        }

        return 1;
    }

    public virtual string GetBundlePath()
    {
        return Path;
    }

    public string GetUrl()
    {
        if (url == null)
        {
            url = Configuration.Instance.assetBundlesServer + Path;
        }
        return url;
    }

    public override string ToString()
    {
        return string.Format("{0} (path: {1}, version: {3}) Assets: {2}", Name, Path, string.Join(", ", IncludeAssets ?? new string[0]), Version);
    }
}

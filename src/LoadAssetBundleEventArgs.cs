using System;

/// <summary>
/// An asset bundle finished loading; Error is null when it loaded.
/// </summary>
public class LoadAssetBundleEventArgs : EventArgs
{
    public LoadAssetBundleEventArgs(string assetBundleName, string error)
    {
        AssetBundleName = assetBundleName;
        Error = error;
    }

    public string AssetBundleName { get; private set; }

    public string Error { get; private set; }
}

using System;

/// <summary>
/// The progress, 0 to 1, of an asset bundle being loaded.
/// </summary>
public class LoadAssetBundleProgressEventArgs : EventArgs
{
    public LoadAssetBundleProgressEventArgs(string assetBundleName, float progress)
    {
        AssetBundleName = assetBundleName;
        Progress = progress;
    }

    public string AssetBundleName { get; private set; }

    public float Progress { get; private set; }
}

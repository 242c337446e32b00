/*
 * Holds an asset bundle name and an integer level together as one record.
 */
using UnityEngine;

public class AssetBundlesToPreload
{
    public string assetBundleName;
    public int level;
}

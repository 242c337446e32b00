/*
 * Holds three lists of bundle records (general, scene and localization) and offers two passes over
 * them: Cleanup drops later entries that repeat an earlier entry's Name, and Sort orders each list
 * by Name. The constructor starts all three lists empty, so both passes work on a freshly created
 * object without null checks.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Controllers.AssetBundles;

/// <summary>
/// Contains config data for asset bundles.
/// </summary>
[Serializable]
public class AssetBundlesConfigData
{
    #region Constructors and Destructors

    public AssetBundlesConfigData()
    {
        LocalizationAssetBundles = new List<LocalizationAssetBundleData>();
        AssetBundles = new List<AssetBundleData>();
        SceneBundles = new List<SceneAssetBundleData>();
    }

    #endregion

    #region Public Properties

    /// <summary>
    ///     List of asset bundles used in scenes.
    /// </summary>
    public List<AssetBundleData> AssetBundles
    {
        get;
        set;
    }

    /// <summary>
    ///     List of localization bundles.
    /// </summary>
    public List<LocalizationAssetBundleData> LocalizationAssetBundles
    {
        get;
        set;
    }

    /// <summary>
    ///     List of scene bundles.
    /// </summary>
    public List<SceneAssetBundleData> SceneBundles
    {
        get;
        set;
    }

    #endregion

    #region Public Methods and Operators

    /// <summary>
    ///     Removes all duplicates from config.
    /// </summary>
    public void Cleanup()
    {
        var cleanedAssetBundles = new List<AssetBundleData>();
        foreach (AssetBundleData assetBundleData in AssetBundles)
        {
            // The first record with a given Name is kept and later ones are dropped, e.g. [A(v1),
            // B, A(v2)] becomes [A(v1), B]. Names are compared with ordinal equality, and the kept
            // list is rescanned for every item.
            if (cleanedAssetBundles.Count(assetBundle => assetBundle.Name == assetBundleData.Name) == 0)
            {
                cleanedAssetBundles.Add(assetBundleData);
            }
        }

        // Cleanup assigns new lists, so any reference held elsewhere to an old list still contains
        // the duplicates.
        AssetBundles = cleanedAssetBundles;

        var cleanedSceneBundles = new List<SceneAssetBundleData>();
        foreach (SceneAssetBundleData assetBundleData in SceneBundles)
        {
            if (cleanedSceneBundles.Count(assetBundle => assetBundle.Name == assetBundleData.Name) == 0)
            {
                cleanedSceneBundles.Add(assetBundleData);
            }
        }

        SceneBundles = cleanedSceneBundles;

        var cleanedLocalizationBundles = new List<LocalizationAssetBundleData>();
        foreach (LocalizationAssetBundleData assetBundleData in LocalizationAssetBundles)
        {
            if (cleanedLocalizationBundles.Count(assetBundle => assetBundle.Name == assetBundleData.Name) == 0)
            {
                cleanedLocalizationBundles.Add(assetBundleData);
            }
        }

        LocalizationAssetBundles = cleanedLocalizationBundles;
    }

    /// <summary>
    /// List.Sort uses AssetBundleData.CompareTo, which compares Name ordinally, so uppercase names
    /// sort before lowercase ones ("B" before "a").
    /// </summary>
    public void Sort()
    {
        AssetBundles.Sort();
        LocalizationAssetBundles.Sort();
        SceneBundles.Sort();
    }

    #endregion
}

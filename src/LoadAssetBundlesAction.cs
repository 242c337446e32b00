/*
 * Collects the scene's bundle names and, if it has one, its container name when constructed. At
 * Execute it keeps only those the ResourcesManager still needs, asks for each to load and listens
 * to AssetBundleLoaded. Each event removes its name from the pending list. When that list is
 * empty, it stops listening and goes on to the next actions.
 */
using System.Collections.Generic;
using Slots.GameFlow;

/// <summary>
/// Loads the asset bundles a scene needs (its bundles and its container) that are not loaded yet,
/// then goes on to the next actions once each has finished loading, with or without error.
/// </summary>
public class LoadAssetBundlesAction : ExecutingAction
{
    private readonly List<string> assetBundles = new List<string>();
    private readonly List<string> loadingBundles = new List<string>();
    private readonly ResourcesManager resourcesManager;

    public LoadAssetBundlesAction(Game game, ResourcesManager resourcesManager)
        : this(game.Scene, resourcesManager)
    {
    }

    public LoadAssetBundlesAction(Scene scene, ResourcesManager resourcesManager)
    {
        this.resourcesManager = resourcesManager;
        if (scene.AssetBundles != null)
        {
            assetBundles.AddRange(scene.AssetBundles);
        }
        if (scene.HasAssetBundleContainer)
        {
            assetBundles.Add(scene.AssetBundleContainer);
        }
    }

    public override void Execute()
    {
        foreach (string assetBundle in assetBundles)
        {
            // Contains keeps each name pending once, so a name that is both a scene bundle and the
            // container is loaded and waited for only once.
            if (resourcesManager.IsAssetBundleNeedToBeLoaded(assetBundle) && !loadingBundles.Contains(assetBundle))
            {
                loadingBundles.Add(assetBundle);
            }
        }

        if (loadingBundles.Count == 0)
        {
            InvokeNextActions();
            return;
        }

        // Subscribing before any load starts means a load event raised from inside LoadAssetBundle
        // is still counted.
        resourcesManager.AssetBundleLoaded += ResourcesManager_AssetBundleLoaded;
        // ToArray iterates a copy: if the handler removes a name while this loop runs, changing
        // the list itself would make foreach throw.
        foreach (string assetBundle in loadingBundles.ToArray())
        {
            resourcesManager.LoadAssetBundle(assetBundle);
        }
    }

    private void ResourcesManager_AssetBundleLoaded(object sender, LoadAssetBundleEventArgs e)
    {
        // Remove is false for bundles this action never asked for, so their events are ignored and
        // cannot end the wait early.
        if (loadingBundles.Remove(e.AssetBundleName) && loadingBundles.Count == 0)
        {
            resourcesManager.AssetBundleLoaded -= ResourcesManager_AssetBundleLoaded;
            InvokeNextActions();
        }
    }
}

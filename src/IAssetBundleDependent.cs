/// <summary>
/// Exposes, read-only, the AssetBundleList that an implementing type reports as its dependencies.
/// </summary>
public interface IAssetBundleDependent
{
    AssetBundleList AssetBundles { get; }
}

namespace Slots.GameFlow
{
    /// <summary>
    /// A scene of the game flow: its name and ID, the asset bundles it needs and the bundle that
    /// contains it, if any.
    /// </summary>
    public class Scene : IAssetBundleDependent
    {
        public string Name { get; set; }

        public string ID { get; set; }

        public AssetBundleList AssetBundles { get; set; }

        public string AssetBundleContainer { get; set; }

        public bool HasAssetBundleContainer
        {
            get { return !string.IsNullOrEmpty(AssetBundleContainer); }
        }
    }
}

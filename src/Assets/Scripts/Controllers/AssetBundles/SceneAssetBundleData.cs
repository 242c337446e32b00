using System;

namespace Assets.Scripts.Controllers.AssetBundles
{
    /// <summary>
    /// Contains data about asset bundle that can be used only in specific scene.
    /// </summary>
    [Serializable]
    public class SceneAssetBundleData : AssetBundleData
    {
        public SceneAssetBundleData()
        {
        }

        /// <summary>
        /// Name of scene where the assets from this bundle can be used.
        /// </summary>
        public string SceneName
        {
            set; get;
        }
    }
}

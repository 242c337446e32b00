namespace Slots.GameFlow
{
    /// <summary>
    /// The splash of a game shown when it is unlocked: the prefab and the asset bundle holding it.
    /// </summary>
    public class Splash
    {
        public string AssetBundle { get; set; }

        public string PrefabName { get; set; }
    }
}

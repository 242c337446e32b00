/*
 * Plain data holders: a configuration holding an array of items, where each item has only public
 * string, int and bool fields and no behaviour.
 */
namespace HybridLobby
{
    public class HybridConfiguration
    {
        public HybridConfigurationItem[] items;
    }

    public class HybridConfigurationItem
    {
        public string name;
        public string p_image;
        public string pckg;
        public int reward;
        public bool reward_unlocked;
        public string splashPrefab;
        public string splashUrl;
        public string status;
        public bool unorderedSync;

    }
}

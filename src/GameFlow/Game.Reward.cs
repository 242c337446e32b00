namespace Slots.GameFlow
{
    /// <summary>
    /// The portal reward of a game is collected once; the saved progress keeps it.
    /// </summary>
    public partial class Game
    {
        public bool RewardWasCollected()
        {
            return PersistenceManager.GetInt(RewardCollectedKey, 0) > 0;
        }

        public void CollectReward()
        {
            PersistenceManager.SetInt(RewardCollectedKey, 1);
            PersistenceManager.Save();
        }

        private string RewardCollectedKey
        {
            get { return string.Format("RewardCollected{0}", PackageId); }
        }
    }
}

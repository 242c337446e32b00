using HybridLobby;

namespace Slots.GameFlow
{
    /// <summary>
    /// A slot game of the game flow: its scene, the level that unlocks it and its splash. In the
    /// hybrid lobby a game is a portal: a local game or another application (PackageId) with its
    /// image bundle and the reward, in maximum bets, for installing it.
    /// </summary>
    public partial class Game
    {
        public string Name { get; set; }

        public int Level { get; set; }

        public Scene Scene { get; set; }

        public Splash Splash { get; set; }

        public PortalType PortalType { get; set; }

        public string PackageId { get; set; }

        public string ImageAsetBundle { get; set; }

        public int Reward { get; set; }

        public bool RewardUnlocked { get; set; }

        public long GetReward(long maxBet)
        {
            return Reward * maxBet;
        }
    }
}

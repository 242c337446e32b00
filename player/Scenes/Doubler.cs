// The "Doubler" scene: the double-up's heads or tails with the coin, its buttons, labels, particles
// and the Intro, Win and Lost clips.
using DoubleGame;
using UnityEngine;
using static Player.Scenes;

namespace Player
{
    static partial class MinigameScenes
    {
        /// <summary>
        /// Everything hangs under the Doubler root; the three clips go on the root, and the named
        /// children become the controller's fields.
        /// </summary>
        public static void Doubler()
        {
            GameObject game = Root("Doubler");
            DoubleGameController doubler = game.AddComponent<DoubleGameController>();
            Clips(game, ("Intro", 1), ("Win", 2), ("Lost", 2.5f));

            Set(doubler, "betLabel", Child<UILabel>(game, "Bet"));
            Set(doubler, "labelMultiplier", Child<UILabel>(game, "Multiplier"));
            Set(doubler, "winLabel", Child<UILabel>(game, "Win"));
            // The Coin child's transform goes into krone.
            Set(doubler, "krone", Child(game, "Coin").transform);

            UIButton heads = Child<UIButton>(game, "Heads");
            UIButton tails = Child<UIButton>(game, "Tails");
            Set(doubler, "headsButton", heads);
            Set(doubler, "tailsButton", tails);
            // The particle systems are children of their buttons, so they are active only while
            // their button's object is.
            Set(doubler, "headsSelection", Child<ParticleSystem>(heads.gameObject, "HeadsSelection"));
            Set(doubler, "tailsSelection", Child<ParticleSystem>(tails.gameObject, "TailsSelection"));
            Set(doubler, "headsLostParticleSystem", Child<ParticleSystem>(heads.gameObject, "HeadsLost"));
            Set(doubler, "tailsLostParticleSystem", Child<ParticleSystem>(tails.gameObject, "TailsLost"));
            // Back and GetCoins are found as top-level children of the game.
            Set(doubler, "backButton", Child<UIButton>(game, "Back"));
            Set(doubler, "getCoinsButton", Child<UIButton>(game, "GetCoins"));
        }
    }
}

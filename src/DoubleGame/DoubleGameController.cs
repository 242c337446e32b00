/*
 * Runs a double-or-nothing coin flip minigame over a GameDoubler and the fee tracker that wraps
 * it. StartGame builds the logic for the staked coins, wires the four buttons, fills the labels
 * and plays the intro clip with input locked. Each heads or tails click calls Turn, which asks the
 * doubler to flip. A positive current win runs Win: it shows the chosen face, doubles the shown
 * multiplier and re-enables the buttons. Otherwise Loss runs: it shows the other face, plays the
 * lost effects and ends the game. Finish reports the doubler's coin count when the game ends, from
 * either button or after a loss.
 */
using GameLogic;
using static GameLogicWrapper;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

namespace DoubleGame
{
    public class DoubleGameController : MonoBehaviour, IMinigame
    {
        /// <summary>
        /// This clip plays once at start, and the buttons stay disabled for its full length.
        /// </summary>
        private const string IDLE_ANIMATION_NAME = "Intro";

        [SerializeField]
        protected UIButton backButton;

        [SerializeField]
        protected UILabel betLabel;
        
        [SerializeField]
        protected UIButton getCoinsButton;

        [SerializeField]
        protected UIButton headsButton;

        [SerializeField]
        protected ParticleSystem headsLostParticleSystem;

        [SerializeField]
        protected ParticleSystem headsSelection;

        [SerializeField]
        protected Transform krone;

        [SerializeField]
        protected UILabel labelMultiplier;

        [SerializeField]
        protected ParticleSystem lostParticleSystem;

        [SerializeField]
        protected UIButton tailsButton;

        [SerializeField]
        protected ParticleSystem tailsLostParticleSystem;

        [SerializeField]
        protected ParticleSystem tailsSelection;

        [SerializeField]
        protected UILabel winLabel;

        /// <summary>
        /// The stake passed to StartGame. It is shown on the bet label and is not changed
        /// afterwards.
        /// </summary>
        private long currentBet;
        /// <summary>
        /// Shown as "{n}x". It starts at 2 and doubles on each win, so it reads 4 after one win and
        /// 8 after two.
        /// </summary>
        private int currentMultiplier;
        private GameDoubler doubler;
        /// <summary>
        /// Wraps the same doubler. Each start call returns an id, and FinishAnimation passes that
        /// id back to stop.
        /// </summary>
        private GameFeeAsync feeDoubler;

        /// <summary>
        /// Listeners read the minigame's result from the coin count in the event args.
        /// </summary>
        public event EventHandler<MiniGameFinishEventArgs> Finish;

        /// <summary>
        /// InitializeLogic has to run first, because Initialize and the label updates read the
        /// doubler it creates.
        /// </summary>
        public void StartGame(long coins, int betLevel)
        {
            InitializeLogic(coins);

            Initialize();

            UpdateWinLabel();
            UpdateMultiplierLabel();
            UpdateBetLabel();

            AudioManager.PlaySound("Doubler-intro");
            StartCoroutine(Idle());
        }

        protected void Initialize()
        {
            this.headsButton.SetEventDelegate(OnHeadsButtonClick);
            this.tailsButton.SetEventDelegate(OnTailsButtonClick);
            this.backButton.SetEventDelegate(OnBackButtonClick);
            this.getCoinsButton.SetEventDelegate(OnGetCoinsButtonClick);
            
            UpdateWinLabel();
            UpdateMultiplierLabel();
            UpdateBetLabel();
        }

        /// <summary>
        /// Toggles all four buttons together. Turn disables them, and only the end of the intro or
        /// a win enables them again.
        /// </summary>
        private void EnableButtons(bool enable)
        {
            this.headsButton.isEnabled = enable;
            this.tailsButton.isEnabled = enable;
            this.getCoinsButton.isEnabled = enable;
            this.backButton.isEnabled = enable;
        }

        /// <summary>
        /// Runs at the end of Win or Loss. It stops the fee started there by its id and clears both
        /// selection effects. Only a win re-enables input and doubles the multiplier; the win label
        /// is refreshed from the doubler's coins either way.
        /// </summary>
        private void FinishAnimation(int feeId, bool isWin)
        {
            feeDoubler.stop(feeId);
            this.headsSelection.Clear();
            this.tailsSelection.Clear();

            if (isWin)
            {
                EnableButtons(true);

                this.currentMultiplier = this.currentMultiplier * 2;
                this.UpdateMultiplierLabel();
            }
            this.UpdateWinLabel();
        }

        /// <summary>
        /// Called by the back button, by the get-coins button and at the end of the lost animation,
        /// each time with the doubler's coin count at that moment.
        /// </summary>
        private void FinishMinigame()
        {
            this.OnFinish(new MiniGameFinishEventArgs
            {
                Coins = doubler.getCoins()
            });
        }

        /// <summary>
        /// Used on a loss so that the coin lands on the face the player did not pick. Any other
        /// value throws.
        /// </summary>
        private Coin GetOtherSide(Coin coin)
        {
            switch (coin)
            {
                case Coin.Heads:
                    return Coin.Tails;
                case Coin.Tails:
                    return Coin.Heads;
            }

            throw new System.ArgumentOutOfRangeException("coin");
        }

        private IEnumerator Idle()
        {
            this.EnableButtons(false);

            yield return StartCoroutine(this.PlayAnimation(GetComponent<Animation>(), IDLE_ANIMATION_NAME));
            
            this.EnableButtons(true);
        }

        /// <summary>
        /// Builds a new doubler for every StartGame call and sets its coins to the stake. The fee
        /// tracker starts and then at once stops a fee for the stake.
        /// </summary>
        private void InitializeLogic(long coins)
        {
            doubler = new GameDoubler(new UnityConfigProfider());
            feeDoubler = new GameFeeAsync(doubler);
            doubler.setCoins(coins);
			feeDoubler.stop(feeDoubler.startCoins(coins));
            currentMultiplier = 2;
            currentBet = coins;
        }

        /// <summary>
        /// Starts the loss fee and turns the coin to the other face. The lost effects run alongside
        /// the "Lost" clip, and FinishAnimation then stops the fee without re-enabling input.
        /// </summary>
        private IEnumerator Loss(Coin coin)
        {
            AudioManager.PlaySound("Doubler-loose");
            var feeId = feeDoubler.startCoinsLoss();

            SetCoinRotation(GetOtherSide(coin));
            // This coroutine is not awaited. It ends the minigame on its own timer, 1.7 s plus 3
            // s, which is 4.7 s after the loss begins.
            StartCoroutine(this.LostAnimation(coin));

            yield return StartCoroutine(PlayAnimation(GetComponent<Animation>(), "Lost"));
            FinishAnimation(feeId, false);
        }

        /// <summary>
        /// After 1.7 s the selection glow stops and the lost particles play on the side the player
        /// picked. Three seconds later the minigame finishes.
        /// </summary>
        private IEnumerator LostAnimation(Coin coin)
        {
            yield return new WaitForSeconds(1.7f);

            headsSelection.Stop();
            tailsSelection.Stop();

            switch (coin)
            {
                case Coin.Heads:
                    headsLostParticleSystem.Play();
                    break;
                case Coin.Tails:
                    tailsLostParticleSystem.Play();
                    break;
                default:
                    throw new ArgumentOutOfRangeException("coin");
            }

            yield return new WaitForSeconds(3);
            FinishMinigame();
        }

        private void OnBackButtonClick()
        {
            FinishMinigame();
        }

        private void OnFinish(MiniGameFinishEventArgs e)
        {
            var handler = Finish;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        private void OnGetCoinsButtonClick()
        {
            FinishMinigame();
        }

        private void OnHeadsButtonClick()
        {
            this.tailsSelection.Stop();
            this.headsSelection.Play();

            Turn(Coin.Heads);
        }

        private void OnTailsButtonClick()
        {
            this.headsSelection.Stop();
            this.tailsSelection.Play();

            Turn(Coin.Tails);
        }

        /// <summary>
        /// Waits for the clip's length in seconds. The clip is looked up by name, so it has to
        /// exist on the component.
        /// </summary>
        private IEnumerator PlayAnimation(Animation component, string animationName)
        {
            component.Play(animationName);
            yield return new WaitForSeconds(component[animationName].length);
        }

        /// <summary>
        /// Heads is shown by tipping the crown transform -90° about X. Tails is shown by 90° about
        /// X and 180° about Y.
        /// </summary>
        private void SetCoinRotation(Coin coin)
        {
            switch (coin)
            {
                case Coin.Heads:
                    krone.localRotation = Quaternion.Euler(-90, 0, 0);
                    break;
                case Coin.Tails:
                    krone.localRotation = Quaternion.Euler(90, 180, 0);
                    break;
                default:
                    throw new ArgumentOutOfRangeException("coin");
            }
        }

        /// <summary>
        /// Locks input and hides the back button before the flip. The flip happens only when the
        /// doubler holds more than zero coins.
        /// </summary>
        private void Turn(Coin coin)
        {
            EnableButtons(false);
            this.backButton.gameObject.SetActive(false);

            if (doubler.getCoins() > 0)
            {
                doubler.turn();

                // A positive current win after turn() picks the win path; zero or less picks the
                // loss path.
                if (doubler.getCurrentWin() > 0)
                {
                    StartCoroutine(Win(coin));
                }
                else
                {
                    StartCoroutine(Loss(coin));
                }
            }
        }

        private void UpdateBetLabel()
        {
            // Invariant culture formats the number the same way on every device locale.
            this.betLabel.text = currentBet.ToString(CultureInfo.InvariantCulture);
        }

        private void UpdateMultiplierLabel()
        {
            labelMultiplier.text = string.Format("{0}x", currentMultiplier);
        }

        private void UpdateWinLabel()
        {
            var label = doubler.getCoins().ToString(CultureInfo.InvariantCulture);
            winLabel.text = label;
        }

        /// <summary>
        /// Starts the win fee, shows the chosen face and stops both selection effects before the
        /// "Win" clip plays. FinishAnimation then re-enables input and doubles the multiplier.
        /// </summary>
        private IEnumerator Win(Coin coin)
        {
            AudioManager.PlaySound("Doubler-win");
            var feeId = feeDoubler.startCoinsWin();

            SetCoinRotation(coin);
            this.headsSelection.Stop();
            this.tailsSelection.Stop();

            yield return StartCoroutine(PlayAnimation(GetComponent<Animation>(), "Win"));
            FinishAnimation(feeId, true);
        }
    }
}

/*
 * Runs a pick-a-box minigame. StartGame builds the GameLogic box model and its fee wrapper, then
 * subscribes to every box view's Click. Each click runs Turn, which advances the model. A win
 * reveals coins and leaves the other boxes playable. A loss reveals the loss object, locks every
 * box and shows the win popup. When that popup hides, Finish is raised with the model's coin
 * total. StartGame must run before any box is clicked, because Turn uses the models it creates.
 */
using System;
using System.Collections;
using UnityEngine;

namespace GameBox
{
    public class GameBoxController : MonoBehaviour, IMinigame
    {
        [SerializeField]
        protected GameBoxView[] boxes;
        [SerializeField]
        protected ParticleSystem coinsFX;
        [SerializeField]
        protected float delayAfterLoss = 2;
        [SerializeField]
        protected float delayBeforeWinFX = 2;
        [SerializeField]        
        protected UILabel winLabel;

        private GameLogic.GameBox box;
        private GameLogic.GameFeeAsync feebox;
        private AnimatedWinPopup popup;

        public GameObject GameObject { get { return gameObject; } }

        public event EventHandler<MiniGameFinishEventArgs> Finish;

        public void StartGame(long coins, int betlevel)
        {
            box = new GameLogic.GameBox(new GameLogicWrapper.UnityConfigProfider(), betlevel);
            feebox = new GameLogic.GameFeeAsync(box);
            SubsribeOnBoxes();
            // The handler unsubscribes itself on the first Hided, so each StartGame leads to a
            // single Finish.
            popup.Hided += Popup_Hided;
        }

        private void Box_Click(object sender, EventArgs e)
        {
            // Each click starts its own coroutine. A won box disables only its own collider, so
            // other boxes can start turns while the win delay runs.
            StartCoroutine(Turn(sender as GameBoxView));
        }

        private void Popup_Hided()
        {
            popup.Hided -= Popup_Hided;
            OnFinish(new MiniGameFinishEventArgs { Coins = box.getCoins() });
        }

        private void DisabelAllBoxes()
        {
            foreach (var gameBoxView in boxes)
            {
                gameBoxView.IsEnabled = false;
            }
        }

        private void OnFinish(MiniGameFinishEventArgs e)
        {
            var handler = Finish;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        private void SubsribeOnBoxes()
        {
            foreach (var gameBoxView in boxes)
            {
                gameBoxView.Click += Box_Click;
            }
        }

        private IEnumerator Turn(GameBoxView view)
        {
            box.turn();
            feebox.beforeTurn();

            // Every class other than cwNoWin is treated as a win.
            if (box.getClassWin() != GameLogic.GameClassWin.cwNoWin)
            {
                view.IsEnabled = false;
                // startCoinsWin returns an id, and the later stop call uses it to end that run
                // after the delay.
                int id = feebox.startCoinsWin();
                // The model's ratio of current win to maximum win, cast to float, sets the size of
                // the coin animation.
                view.OpenWin((float)box.getCurrentWin2MaxWin());
                yield return new WaitForSeconds(delayBeforeWinFX);
                feebox.stop(id);

                AudioManager.PlaySound("fx-coin-add");
                coinsFX.Play(true);
                winLabel.text = feebox.getCoins().ToString(System.Globalization.CultureInfo.InvariantCulture);
            }
            else
            {
                view.OpenLoss();
                // A loss ends the round: all boxes are disabled so no new turn can start during
                // delayAfterLoss.
                DisabelAllBoxes();
                yield return new WaitForSeconds(delayAfterLoss);
                popup.Show(box.getCoins());
            }
        }
    }
}

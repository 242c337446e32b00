/*
 * Win popup. It plays its sounds, stops all playlists, then steps through the score sessions. Each
 * step adds a session to a running total, shows that total on the odometer and the session text on
 * the label, restarts the score animation, and waits scoreAnimationTime before the next session.
 */
using System.Collections;
using UnityEngine;

namespace FruitNinja
{
    public class YouWinSplash : AnimatedPopup
    {
        #region Variables
        [SerializeField]
        protected ResizebleOdometer odometer;
        [SerializeField]
        protected Animation scoreAnimation;
        [SerializeField]
        protected float scoreAnimationTime;
        [SerializeField]
        protected UILabel scoreLabel;
        #endregion

        #region Methods

        #region Behaviour Methods

        public override void Show()
        {
            base.Show();

            AudioManager.PlaySound("score");
            AudioManager.PlaySound("you_win");

            BaseGenericSingleton<AudioManager>.Instance.StopAllPlaylist();

            StartCoroutine(ShowScoresCoroutine());
        }

        private IEnumerator ShowScoresCoroutine()
        {
            var sessions = Singleton<ScoreManager>.Instance.GetSessions();
            long currentScore = 0;

            // The odometer shows a cumulative sum. For sessions of 100 and 50, it shows 100 and
            // then 150.
            foreach (var session in sessions)
            {
                currentScore += session.Value;

                UpdateView(currentScore, session.ToString());

                yield return new WaitForSeconds(scoreAnimationTime);
            }
        }

        private void UpdateView(long value, string labelText)
        {
            scoreLabel.text = labelText;
            odometer.UpdateNumber(value);
            // Stopping before Play restarts the clip from the start for every session.
            scoreAnimation.Stop();
            scoreAnimation.Play();
        }
        #endregion
        #endregion
    }
}

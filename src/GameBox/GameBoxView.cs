/*
 * A single clickable box. Its collider's enabled flag gates input, and OnClick raises Click to the
 * controller. OpenWin and OpenLoss both mark the box opened and play the lid animation, then show
 * either sized coins or the loss object.
 */
using System;
using UnityEngine;

namespace GameBox
{
    public class GameBoxView : MonoBehaviour
    {
        [SerializeField]
        protected Animation boxAnimation;
        [SerializeField]
        protected CoinsAnimation coinsAnimation;
        [SerializeField]
        protected ParticleSystem coinsFX;
        [SerializeField]
        protected GameObject lossObject;

        private Collider cachedCollider;

        public event EventHandler Click;

        public bool IsEnabled
        {
            // Input is gated through the collider because NGUI delivers OnClick through collider
            // hits, so a disabled collider stops clicks reaching OnClick.
            get { return CachedCollider.enabled; }
            set { CachedCollider.enabled = value; }
        }


        public bool IsOpened { get; private set; }

        private Collider CachedCollider
        {
            get
            {
                // Unity's overloaded null check also treats a destroyed collider as null, so in
                // that case the collider is fetched again.
                if (cachedCollider == null)
                {
                    cachedCollider = GetComponent<Collider>();
                }
                return cachedCollider;
            }
        }

        public void OpenLoss()
        {
            IsOpened = true;
            boxAnimation.Play();
            lossObject.SetActive(true);
        }

        public void OpenWin(float animationSize)
        {
            IsOpened = true;
            boxAnimation.Play();
            coinsAnimation.Show(animationSize);
        }

        /// <summary>
        /// NGUI sends this by message to the clicked object, which is why it can stay non-public.
        /// </summary>
        protected void OnClick()
        {
            var handler = Click;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }
    }
}

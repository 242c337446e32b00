/*
 * Shows a locked game's portal image with text naming the level needed to unlock it. The button
 * only closes the popup.
 */
using HybridLobby;
using Slots.GameFlow;
using UnityEngine;

namespace HybridLobby
{
    public class GameLockedPopup : AnimatedPopup
    {
        [SerializeField]
        protected UIButton button;
        [SerializeField]
        protected UILabel labelText;
        [SerializeField]
        protected UILabel lockedButtonText;
        [SerializeField]
        protected GameObject portalParent;

        private GameObject image;

        protected override void Start()
        {
            base.Start();

            EventDelegate.Set(button.onClick, ButtonClick);
        }

        public void Show(GameObject portalPrefab, Game game)
        {
            Show();
            InitializeLabel(game);
            InitializeImage(portalPrefab);
        }

        private void ButtonClick()
        {
            Hide();
        }

        private void InitializeImage(GameObject portalPrefab)
        {
            // Destroys the previous portal instance before instantiating the new prefab, so only
            // one image is ever under portalParent.
            if (image != null)
            {
                Destroy(image.gameObject);
            }

            image = NGUITools.AddChild(portalParent, portalPrefab);
            UISprite sprite = image.GetComponentInChildren<UISprite>();
            // Puts the sprite at depth 80 and on the parent's layer, matching the container it is
            // added to.
            sprite.depth = 80;
            sprite.gameObject.layer = portalParent.layer;
        }

        private void InitializeLabel(Game game)
        {
            // For a game with Level 12, the text becomes "Reach level 12" and "to unlock it." on
            // two lines, and the button reads "LEVEL 12".
            labelText.text = string.Format("Reach level {0}\nto unlock it.", game.Level);
            lockedButtonText.text = string.Format("LEVEL {0}", game.Level);
        }
    }
}

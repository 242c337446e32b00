/*
 * Shows a portal popup for a game with its package id and index. It instantiates the game's portal
 * prefab and fills two labels with the free-coin reward at the current max bet. Continue logs an
 * event tagged with the index, launches the package through SlibBridge and closes the popup.
 * Closing by any other path logs a close event instead.
 */
using UnityEngine;
using Slots.GameFlow;

public class DownloadPopup: AnimatedPopup
{
    [SerializeField]
    protected UIButton button;
    [SerializeField]
    protected UILabel labelFreeCoins;
    [SerializeField]
    protected UILabel labelFreeCoinsPortal;
    [SerializeField]
    protected GameObject portalParent;

    private GameObject image;

    /// <summary>
    /// Stored by Show so that ButtonClick can launch the same game later.
    /// </summary>
    private string packageId;
    private int index;

    protected override void Start()
    {
        base.Start();

        EventDelegate.Set(button.onClick, ButtonClick);
    }

    public void Show(GameObject portalPrefab, Game game, int gameIndex)
    {
        Show();
        packageId = game.PackageId;
        index = gameIndex;
        InitializeLabel(game);
        InitializeImage(portalPrefab);
    }

    public override void Hide()
    {
        base.Hide();
        // Only this override logs the close event; ButtonClick calls base.Hide directly, so a
        // continue click logs the continue event alone.
        SlibBridge.SendEventFormat("hybrid_portal_close_button_click_{0}",index);
    }

    private void ButtonClick()
    {
        SlibBridge.SendEventFormat("hybrid_portal_continue_button_click_{0}",index);
        SlibBridge.Instance.LaunchPckg(packageId);
        base.Hide();
    }

    private void InitializeImage(GameObject portalPrefab)
    {
        // Destroys the previous portal instance before adding a new one, so repeated Show calls do
        // not stack images.
        if (image != null)
        {
            Destroy(image.gameObject);
        }

        image = NGUITools.AddChild(portalParent, portalPrefab);
        UISprite sprite = image.GetComponentInChildren<UISprite>();
        // Puts the sprite at depth 80 and on the parent's layer, so it sits on the same layer as
        // its container.
        sprite.depth = 80;
        sprite.gameObject.layer = portalParent.layer;
    }

    private void InitializeLabel(Game game)
    {
        // Once the reward has been collected, both labels are emptied. Otherwise a reward of 2500
        // at max bet reads "Get 2500 Free Coins" and "+2500".
        if (!game.RewardWasCollected())
        {
            long bet = GameContext.GameLogic.MaxBet;
            labelFreeCoins.text = string.Format("Get {0} Free Coins", game.GetReward(bet));
            labelFreeCoinsPortal.text = string.Format("+{0}", game.GetReward(bet));
        }
        else
        {
            labelFreeCoins.text = string.Empty;
            labelFreeCoinsPortal.text = labelFreeCoins.text;
        }
    }
}

using System;
using UnityEngine;

/// <summary>
/// Tells the player the coins ran out and offers to buy more, or, where it has the invite button,
/// to invite friends for coins.
/// </summary>
public class OutOfCoinsPopup : AnimatedPopup
{
    [SerializeField]
    protected UIButton buyCoinsButton;
    [SerializeField]
    protected UIButton inviteButton;

    public event Action BuyCoinsButtonClick;

    protected override void Start()
    {
        base.Start();

        EventDelegate.Set(buyCoinsButton.onClick, BuyCoinsButton_Click);
        if (inviteButton != null)
        {
            EventDelegate.Set(inviteButton.onClick, () => Invite(this, Location.out_of_coins));
        }
    }

    /// <summary>Hides the popup and offers the invite of that place; the coins it brings go to the balance shown.</summary>
    public static void Invite(AnimatedPopup popup, Location location)
    {
        popup.Hide();

        FacebookManager facebook = FacebookManager.Instance;
        if (facebook.supportFacebook)
        {
            facebook.RequestFinished += Facebook_RequestFinished;
            facebook.Invite(location);
        }
    }

    private static void Facebook_RequestFinished(long prize)
    {
        FacebookManager.Instance.RequestFinished -= Facebook_RequestFinished;
        if (prize > 0)
        {
            FindObjectOfType<CoinsController>().AddCoins(prize, true);
        }
    }

    private void BuyCoinsButton_Click()
    {
        Hide();

        Action handler = BuyCoinsButtonClick;
        if (handler != null) handler();
    }
}

using System;
using UnityEngine;

/// <summary>
/// The first time the player runs out of coins: free coins instead of the shop.
/// </summary>
public class BuyCoinsPopupFirstTime : AnimatedPopup
{
    [SerializeField]
    protected UIButton buyCoinsButton;

    public event Action BuyCoinsButtonClick;

    protected override void Start()
    {
        base.Start();

        EventDelegate.Set(buyCoinsButton.onClick, BuyCoinsButton_Click);
    }

    private void BuyCoinsButton_Click()
    {
        Hide();

        Action handler = BuyCoinsButtonClick;
        if (handler != null) handler();
    }
}

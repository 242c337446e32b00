using System;
using UnityEngine;

/// <summary>
/// Tells the player the coins ran out and offers to buy more.
/// </summary>
public class OutOfCoinsPopup : AnimatedPopup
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

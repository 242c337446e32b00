using System.Globalization;
using UnityEngine;

/// <summary>
/// Confirms the coins a purchase added, with the scene's text or the one given.
/// </summary>
public class PurchaseConfirmationPopup : AnimatedPopup
{
    [SerializeField]
    protected UILabel coinsLabel;
    [SerializeField]
    protected UILabel textLabel;

    private string defaultText;

    public void Show(long coins)
    {
        Show(coins, null);
    }

    public void Show(long coins, string text)
    {
        // Shown first, so that the view's labels have their localized text when it is read.
        Show();
        if (defaultText == null)
        {
            defaultText = textLabel.text;
        }

        coinsLabel.text = coins.ToString(CultureInfo.InvariantCulture);
        textLabel.text = text ?? defaultText;
    }
}

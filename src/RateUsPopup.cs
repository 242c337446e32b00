/*
 * Asks the player to rate the app. Start wires the buttons and fills the labels with the Google
 * Play store name, so the button reads "RATE ON GOOGLE". Yes launches the rater through SlibBridge
 * and hides; No only hides.
 */
using UnityEngine;


public class RateUsPopup : AnimatedPopup
{
    [SerializeField]
    protected UIButton buttonNo;

    [SerializeField]
    protected UIButton buttonYes;

    [SerializeField]
    protected UILabel mainTextLabel;

    [SerializeField]
    protected UILabel buttonTextLabel;


    protected override void Start()
    {
        base.Start();
        EventDelegate.Set(buttonYes.onClick, Yes);
        EventDelegate.Set(buttonNo.onClick, No);
        InitializeTexts();
    }

    private void InitializeTexts()
    {
        string storeName = "Google Play";
        string storeLower = "GOOGLE";

        mainTextLabel.text = string.Format("Please share your rating on {0} to help us achieve even better player experience for you!", storeName);
        buttonTextLabel.text = string.Format("RATE ON {0}", storeLower);
    }

    private void No()
    {
        Hide();
    }

    private void Yes()
    {
        SlibBridge.LaunchRater();
        Hide();
    }
}

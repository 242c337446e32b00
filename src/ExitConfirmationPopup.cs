/*
 * Adds a yes button to an animated popup; pressing it calls Application.Quit.
 */
using UnityEngine;


public class ExitConfirmationPopup : AnimatedPopup
{
    [SerializeField]
    protected UIButton yesButton;

    protected override void Start()
    {
        base.Start();

        EventDelegate.Set(yesButton.onClick, YesButtonClick);
    }

    private void YesButtonClick()
    {
        Application.Quit();
    }
}

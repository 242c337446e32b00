/*
 * Animated popup that overlays a native Google+ button on a marked spot. Show creates the button
 * once and tracks the spot's screen position every frame while the show animation plays. Hide
 * hides the button again a few frames later. Clicking the button hides the popup and, once its
 * Hided event fires, shows step3Popup.
 */
using UnityEngine;
using System.Collections;

public class GooglePlusButtonPopup : AnimatedPopup
{
    [SerializeField]
    private Transform buttonPosition;
    [SerializeField]
    private AnimatedPopup step3Popup;

    private AN_PlusButton plusButton;
    private Camera cameraComponent;

    public override void Show()
    {
        base.Show();

        StartCoroutine(ShowButtonCoroutine());
    }

    private IEnumerator ShowButtonCoroutine()
    {
        ShowButton();
        // Repositions the button every frame while animatedComponent plays, so it follows the
        // popup as it animates in. A final update runs after the animation stops.
        while(animatedComponent.isPlaying)
        {
            yield return null;
            UpdateButtonPosition();
        }

        UpdateButtonPosition();
    }

    private void UpdateButtonPosition()
    {
        Vector3 position = CameraComponent.WorldToScreenPoint(buttonPosition.position);
        // Shifts x left by 86, flips y from Unity's bottom-origin screen space to top-origin, and
        // subtracts 24. A point at (300, 200) on an 800-pixel-high screen gives (214, 576).
        int x = (int)position.x - 86;
        int y = Screen.height -  (int)position.y - 24;
        plusButton.SetPosition(x, y);
    }

    private Camera CameraComponent
    {
        get
        {
            if (cameraComponent == null)
            {
                // The camera is looked up by this object's layer on first use and then cached.
                cameraComponent = NGUITools.FindCameraForLayer(gameObject.layer);
            }

            return cameraComponent;
        }
    }

    private void ShowButton()
    {
        // The native button is created and subscribed only once, then shown again on later Show
        // calls.
        if (plusButton == null)
        {
            string url = "https://market.android.com/details?id=" + SlibBridge.GetPackageName();
            plusButton = new AN_PlusButton(url, AN_PlusBtnSize.SIZE_STANDARD, AN_PlusBtnAnnotation.ANNOTATION_BUBBLE);
            UpdateButtonPosition();
            plusButton.ButtonClicked += ButtonClicked;
        }

        plusButton.Show();
    }

    public override void Hide()
    {
        base.Hide();

        StartCoroutine(HideButton());
    }

    /// <summary>
    /// Waits four frames before hiding the native button.
    /// </summary>
    private IEnumerator HideButton()
    {

        yield return null;

        yield return null;

        yield return null;

        yield return null;

        if (plusButton != null)
        {
            plusButton.Hide();
        }
    }

    private void ShowNextStep()
    {
        // Unsubscribes itself first, so step 3 is shown only once for each click.
        Hided -= ShowNextStep;
        step3Popup.Show();
    }

    private void ButtonClicked()
    {
        Hided += ShowNextStep;
        Hide();
    }
}

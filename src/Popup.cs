using UnityEngine;

/// <summary>
/// Popup that is on screen while its object is active; the close button, if any, hides it.
/// </summary>
public class Popup : MonoBehaviour
{
    [SerializeField]
    protected UIButton closeButton;

    protected virtual void Start()
    {
        if (closeButton != null)
        {
            EventDelegate.Set(closeButton.onClick, Hide);
        }
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }
}

/*
 * Shows a popup whose OK button closes it and asks ScenesManager to load the lobby with the
 * arguments true and false.
 */
using UnityEngine;

public class CheckInternetConnectionPopup : MonoBehaviour
{
    [SerializeField]
    protected UIButton okButton;

    public void Show()
    {
        gameObject.SetActive(true);
    }

    protected void Start()
    {
        // EventDelegate.Set is used for the button's onClick list, so ButtonClick is the handler
        // that OK triggers.
        EventDelegate.Set(okButton.onClick, ButtonClick);
    }

    protected void ButtonClick()
    {
        gameObject.SetActive(false);
        ScenesManager.Instance.LoadLobby(true, false);
    }
}

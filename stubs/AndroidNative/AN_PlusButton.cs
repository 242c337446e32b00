// Stand-in for Android Native's AN_PlusButton (Google's native +1 button over the game's screen): while
// shown it is an object of the scene named "PlusOne" that the player can tap; a tap raises
// ButtonClicked.
using System;
using UnityEngine;

public class AN_PlusButton
{
    private GameObject view;

    public AN_PlusButton(string url, AN_PlusBtnSize size, AN_PlusBtnAnnotation annotation)
    {
    }

    public event Action ButtonClicked;

    /// <summary>Places the button on the screen; there is no screen here.</summary>
    public void SetPosition(int x, int y)
    {
    }

    public void Show()
    {
        if (view == null)
        {
            view = new GameObject("PlusOne");
            view.AddComponent<PlusButtonView>().button = this;
        }
        view.SetActive(true);
    }

    public void Hide()
    {
        if (view != null)
            view.SetActive(false);
    }

    private void Click()
    {
        Action handler = ButtonClicked;
        if (handler != null)
            handler();
    }

    /// <summary>The button's object in the scene; a click on it is a click on the button.</summary>
    private class PlusButtonView : MonoBehaviour
    {
        internal AN_PlusButton button;

        private void OnClick()
        {
            button.Click();
        }
    }
}

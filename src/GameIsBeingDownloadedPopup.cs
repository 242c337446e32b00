/*
 * Popup that hides itself whenever ScenesManager reports a loaded scene whose name is anything
 * other than "Loading".
 */
using UnityEngine;


public class GameIsBeingDownloadedPopup : Popup
{

    protected override void Start()
    {
        base.Start();

        // The subscription is made in Start and is never removed here.
        ScenesManager.Instance.LevelLoaded += SceneLoadingController_LevelLoaded;
    }

    private void SceneLoadingController_LevelLoaded()
    {
        if (ScenesManager.Instance.LoadedScene != "Loading")
        {
            Hide();
        }
    }
}

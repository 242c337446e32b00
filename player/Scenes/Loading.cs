// The "Loading" scene: the loading screen with its progress bar; it stays until the next scene is loaded.
using UnityEngine;

namespace Player
{
    public static partial class Scenes
    {
        static void Loading()
        {
            LoadingSplashScreenController splash = new GameObject("LoadingSplash").AddComponent<LoadingSplashScreenController>();
            Localized(splash, "LoadingText", "Loading");
            UIHorizontallyScaleScrollBar bar = Child<UIHorizontallyScaleScrollBar>(splash, "LoadingBar");
            Set(bar, "maxXScale", 1f);
            Set(bar, "target", Child<UISprite>(bar, "LoadingBarFill"));
            Set(splash, "scrollBar", bar);
        }
    }
}

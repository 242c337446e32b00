/*
 * Shows the start-of-app notification popup once per process and grants coins from its buttons. On
 * each level load, while not yet shown, a coroutine waits for GameLogic, asks SlibBridge whether
 * the popup is needed, and offers twice the maximum bet for OK or four times for install. wasShown
 * is set only after the popup is shown, so a load where it is not needed lets a later load check
 * again.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// Notification panel that shows after start of app. It dont have any timer.
/// </summary>
public class NotificationController : MonoBehaviour
{
    /// <summary>
    /// Static, so it holds across scene loads and controller instances.
    /// </summary>
    private static bool wasShown;
    
    protected void Awake()
    {
        BaseGenericSingleton<ScenesManager>.Instance.LevelLoaded += SceneLoadingController_LevelLoaded;
    }

    protected void OnDestroy()
    {
        BaseGenericSingleton<ScenesManager>.Instance.LevelLoaded -= SceneLoadingController_LevelLoaded;
    }

    private CoinsController GetCoinsController()
    {
        // Searches the scene at click time rather than keeping a reference.
        return FindObjectOfType<CoinsController>();
    }

    private void NotificationPopup_InstallButtonClick()
    {
        var coins = GameContext.GameLogic.Bet.MaxBet * 4;
        var coinsController = GetCoinsController();
        coinsController.AddCoins(coins, true);
    }

    private void NotificationPopup_OkButtonClick()
    {
        var coins = GameContext.GameLogic.Bet.MaxBet * 2;
        
        var coinsController = GetCoinsController();
        coinsController.AddCoins(coins, true);
    }
    
    private void SceneLoadingController_LevelLoaded()
    {
        if (!wasShown)
            StartCoroutine(CheckNotification());
    }

    private IEnumerator CheckNotification()
    {
        while (GameContext.GameLogic == null)
            yield return null;
        
        if (!BaseGenericSingleton<SlibBridge>.Instance.IsNeedToShowAdAfterStart)        
            yield break;
                
        var coins = GameContext.GameLogic.Bet.MaxBet * 2;
        
        var popup = BaseGenericSingleton<PopupsManager>.Instance.notificationPopup;
        popup.OkButtonClick += NotificationPopup_OkButtonClick;
        popup.InstallButtonClick += NotificationPopup_InstallButtonClick;
        // First value is the OK reward and second the install reward, e.g. 1000 and 2000 when
        // MaxBet is 500, matching what the click handlers add.
        popup.Show(coins, coins * 2);
        
        wasShown = true;
    }
}

// The "Start" scene: the singleton manager with its singleton prefabs, and what takes the game on
// to the lobby once start-up is ready.
using UnityEngine;

namespace Player
{
    public static partial class Scenes
    {
        static void Start()
        {
            SingletonManager manager = new GameObject("SingletonManager").AddComponent<SingletonManager>();
            ResourcesManager resources = Prefab<ResourcesManager>("ResourcesManager");
            resources.assetsBundlesManager = resources.gameObject.AddComponent<AssetsBundlesManager>();
            CursorManager cursor = Prefab<CursorManager>("CursorManager");
            Set(cursor, "view", Child(cursor, "CursorView"));
            Set(cursor, "cursor", Child(cursor, "Cursor").transform);
            cursor.transform.GetChild(0).gameObject.SetActive(false);
            SlibBridge slib = Prefab<SlibBridge>("SlibBridge");
            slib.defaultGameName = "Program";
            manager.singletons = new BaseSingleton[]
            {
                resources,
                Prefab<GameFlowManager>("GameFlowManager"),
                Prefab<LocalizationManager>("LocalizationManager"),
                Prefab<QualityManager>("QualityManager"),
                Prefab<ApplicationManager>("ApplicationManager"),
                slib,
                Prefab<PaymentManager>("PaymentManager"),
                Prefab<FacebookManager>("FacebookManager"),
                Prefab<MinigamesManager>("MinigamesManager"),
                Prefab<AudioManager>("AudioManager"),
                cursor,
                Prefab<ScenesManager>("ScenesManager"),
                Popups()
            };
            new GameObject("FirstLobbyLoader").AddComponent<FirstLobbyLoader>();
        }
    }

    /// <summary>
    /// Takes the game from "Start" to the lobby once the singletons are up: through ScenesManager,
    /// which shows the loading screen on the way.
    /// </summary>
    public class FirstLobbyLoader : MonoBehaviour
    {
        protected System.Collections.IEnumerator Start()
        {
            yield return null; // ScenesManager's own start-up
            while (!SlibBridge.IsComponentReady() || !ResourcesManager.Instance.IsInitialized)
            {
                yield return null;
            }
            ScenesManager.Instance.LoadLobby();
        }
    }
}

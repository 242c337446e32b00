/*
 * Adds the paytable and game rules pages for the current game mechanic under their parent objects
 * while a game scene is active, and destroys them as soon as a new level starts loading.
 * UpdateViews runs in both OnEnable and Start; the null checks keep either page from being created
 * twice. After the pages are destroyed, the next enable creates them again, possibly for a
 * different mechanic.
 */
using GameLogic;
using UnityEngine;

/// <summary>
/// Insert game rules and paytable prefabs using selected <see cref="GameLogicList"/>.
/// </summary>
/// <remarks>
/// Warning: check out related classes.
/// </remarks>
public class GameLogicDependentContentController : MonoBehaviour
{
    [SerializeField]
    protected GameObject paytableParent;
    [SerializeField]
    protected GameObject gameRulesParent;
    [SerializeField]
    protected GameObject gameRulesAngler;
    [SerializeField]
    protected GameObject gameRulesStarburst;
    [SerializeField]
    protected GameObject gameRulesMythicMaiden;
    [SerializeField]
    protected GameObject paytableAngler;
    [SerializeField]
    protected GameObject paytableStarburst;
    [SerializeField]
    protected GameObject paytableMythicMaiden;


    private GameObject paytableCreatedGameObject;
    private GameObject gameRulesCreatedGameObject;


    protected void Start()
    {
        // The handler is added once, in Start, so the pages are removed before each later scene
        // load.
        BaseGenericSingleton<ScenesManager>.Instance.LevelStartLoading += SceneLoadingController_StartLevelLoading;
        UpdateViews();
    }

    protected void OnEnable()
    {
        UpdateViews();
    }

    private void SceneLoadingController_StartLevelLoading()
    {
        DestroyViews();
    }

    private void DestroyViews()
    {
        if (paytableCreatedGameObject != null)
        {
            Destroy(paytableCreatedGameObject);
        }

        if (gameRulesCreatedGameObject != null)
        {
            Destroy(gameRulesCreatedGameObject);
        }
    }

    private void UpdateViews()
    {
        // When IsGame is false, nothing is created and any existing pages stay as they are.
        if (BaseGenericSingleton<ScenesManager>.Instance.IsGame)
        {
            if (paytableCreatedGameObject == null)
            {
                // Destroyed objects compare equal to null in Unity, so pages removed on level load
                // are created again here.
                paytableCreatedGameObject = NGUITools.AddChild(paytableParent.gameObject, GetPaytablePrefab());
            }

            if (gameRulesCreatedGameObject == null)
            {
                gameRulesCreatedGameObject = NGUITools.AddChild(gameRulesParent.gameObject, GetGameRulesPrefab());
            }
        }
    }

    private GameObject GetPaytablePrefab()
    {
        switch (UIBridge.Instance.gameMechanic)
        {
            case GameLogicList.glMythicMaiden:
                return paytableMythicMaiden;
            case GameLogicList.glAngler:
                return paytableAngler;
            case GameLogicList.glStarburst:
                return paytableStarburst;
            // Any mechanic other than the three listed falls back to the Mythic Maiden prefab;
            // GetGameRulesPrefab does the same.
            default:
                return paytableMythicMaiden;
        }
    }

    private GameObject GetGameRulesPrefab()
    {
        switch (UIBridge.Instance.gameMechanic)
        {
            case GameLogicList.glMythicMaiden:
                return gameRulesMythicMaiden;
            case GameLogicList.glAngler:
                return gameRulesAngler;
            case GameLogicList.glStarburst:
                return gameRulesStarburst;
            default:
                return gameRulesMythicMaiden;
        }
    }
}

/*
 * Loads the global game flow on awake and publishes it in GameContext. In Hybrid mode it updates
 * the hybrid games with SlibBridge and the current level once the hybrid configuration is ready,
 * polling each frame if it is not; other modes update the multi-slot games.
 */
using System.Collections;
using Slots.GameFlow;

public class GameFlowManager : BaseGenericSingleton<GameFlowManager>
{
	private GameFlow gameFlow;
		
	public void UpdateGameFlow ()
	{
		if (Configuration.Instance.gameType == GameType.Hybrid)
		{
			if (!SlibBridge.IsHybridConfigurationReady())
			{
				// Each call made before the configuration is ready starts another waiting
				// coroutine.
				StartCoroutine(InitializeHybridGameFlow());
			}
			else
			{
				var currentLevel = GameContext.GameLogic.CurrentLevel;
				gameFlow.UpdateHybridGames(BaseGenericSingleton<SlibBridge>.Instance, currentLevel);
			}
		}
	}

	protected override void UniqueAwake ()
	{
		base.UniqueAwake();

		gameFlow = BaseGenericSingleton<ResourcesManager>.Instance.LoadGlobalGameFlow();
		GameContext.GameFlow = gameFlow;

		if (Configuration.Instance.gameType == GameType.Hybrid)
		{
			UpdateGameFlow();
		}
		else
			gameFlow.UpdateMultiSlotGames();
	}

	private IEnumerator InitializeHybridGameFlow()
	{
		while (!SlibBridge.IsHybridConfigurationReady())
			yield return null;

		var level = GameContext.GameLogic.CurrentLevel;
		gameFlow.UpdateHybridGames(BaseGenericSingleton<SlibBridge>.Instance, level);
	}
}

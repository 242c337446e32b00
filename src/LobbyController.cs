/*
 * Drives a lobby scene. It maps its portals to game indices and wires portal and rate-us clicks.
 * When the scene's level-loaded event fires, it shows progress. Animate works out the active game
 * from the diamonds' current level, scrolls to it and marks earlier portals complete. It then
 * either plays the intro and an animated highlight or jumps straight to the end state. Portal
 * clicks start a game or change lobby, and all portal clicks are unsubscribed once a load is
 * accepted. Coming back from a game shows a full-screen ad popup; otherwise a Facebook connection
 * is attempted.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using Slots.GameFlow;

using UnityEngine;

public class LobbyController : MonoBehaviour
{
	[SerializeField]
	protected Portal additionalPortal;
	[SerializeField]
	protected Animation animationComponent;
	[SerializeField]
	protected CoinsController coinsController;
	[SerializeField]
	protected DiamondsController diamondsController;
	[SerializeField]
	protected LobbyScrollView lobbyScrollView;
	[SerializeField]
	protected GameObject lobbyTutorial;
	[SerializeField]
	protected Portal[] portals;
	[SerializeField]
	protected UIButton rateUsButton;
	[SerializeField]
	protected int startPortalIndex;
	[SerializeField]
	protected YouAreHereAnimation youAreHereAnimation;

	
	private readonly Dictionary<int, Portal> portalsByIndex = new Dictionary<int, Portal>();
	private GameFlow gameFlow;

	protected void OnDestroy()
	{
		BaseGenericSingleton<ScenesManager>.Instance.LevelLoaded -= SceneLoadingController_LevelLoaded;
		BaseGenericSingleton<FacebookManager>.Instance.RequestFinished -= Facebook_RequestFinished;
	}
	
	protected void Start()
	{
		Initialize();

		BaseGenericSingleton<ScenesManager>.Instance.LevelLoaded += SceneLoadingController_LevelLoaded;

	}

	/// <summary>
	/// Unsubscribes itself first, so each connection adds coins at most once; a prize of zero or
	/// less adds nothing.
	/// </summary>
	private void Facebook_RequestFinished(long prize)
	{
		BaseGenericSingleton<FacebookManager>.Instance.RequestFinished -= Facebook_RequestFinished;
		if (prize > 0)
		{
			coinsController.AddCoins(prize, true);
		}
	}

	private void Portal_Click(object sender, EventArgs e)
	{
		// Normal portals start the game at their index. Lobby-change portals unsubscribe only if
		// the load was accepted, so a refused change leaves the clicks live.
		var portal = (Portal) sender;

		switch (portal.type)
		{
			case Portal.PortalType.Normal:
				StartCoroutine(StartGame(portal.Index));
				UnsybscribeFromPortals();
				break;
			case Portal.PortalType.ToPreviousLobby:
				if (BaseGenericSingleton<ScenesManager>.Instance.TryToLoadPreviousLobby())
				{
					UnsybscribeFromPortals();
				}

				break;
			case Portal.PortalType.ToNextLobby:
				if (BaseGenericSingleton<ScenesManager>.Instance.TryToLoadNextLobby())
				{
					UnsybscribeFromPortals();
				}

				break;
			default:
				throw new ArgumentOutOfRangeException();
		}
	}

	private void SceneLoadingController_LevelLoaded()
	{
		var diamonds = GameContext.GameLogic.Diamonds;
		StartCoroutine(Animate(diamonds.CurrentLevel));
		AudioManager.ChangePlaylist("LobbyMusic");
		if (IsPreviosSceneIsGame())
		{
			var appPopup = BaseGenericSingleton<PopupsManager>.Instance.adPopups;
			appPopup.adPopupFullScreen.Show(true, AdPopup.AdShowingMode.Lobby, true);
		}
		else
		{
			ConnectFacebook();
		}
	}

	private IEnumerator ActiveCurrentPortal(int activeItem, int point)
	{
		// Activates the portal with animation, starts the "you are here" pointer in parallel, and
		// lights the points half a second later.
		var activePortal = portalsByIndex[activeItem];
		activePortal.Active(true);
		
		StartCoroutine(ShowYouAreHere(activeItem, point));
		yield return new WaitForSeconds(0.5f);
		activePortal.ActivePoints(point, true);
	}

	private void ActiveCurrentPortalWithoutAnimation(int activeItem, int point)
	{
		var activePortal = portalsByIndex[activeItem];
		activePortal.Active(false);
		activePortal.ActivePoints(point, false);
	}

	/// <summary>
	/// Earlier indices with no mapped portal (those below startPortalIndex) are skipped; each
	/// mapped one is shown complete with all its points.
	/// </summary>
	private void ActivePrevPortals(int activeItem)
	{
		for (var i = 0; i < activeItem; i++)
		{
			if (portalsByIndex.ContainsKey(i))
			{
				var portal = portalsByIndex[i];
				portal.Active(false);
				portal.ActivePoints(portal.PointCount, false);
			}
		}
	}

	/// <summary>
	/// The lobby's last level is one less than the level of the first game after its portals.
	/// Example: startPortalIndex 4 with 5 portals gives startIndex 9; with more than 10 games the
	/// result is Games[9].Level - 1, otherwise it is the last game's level.
	/// </summary>
	private int GetMaxLobbyLevel()
	{
		var startIndex = portalsByIndex.Count + startPortalIndex;
		int maxLevel;
		var gamesCount = gameFlow.Games.Count;
		if (gamesCount > startIndex + 1)
		{
			maxLevel = gameFlow.Games[startIndex].Level - 1;
		}
		else
		{
			maxLevel = gameFlow.Games[gamesCount - 1].Level;
		}

		return maxLevel;
	}
	/// <summary>
	/// Returns the index of the last game whose level is at or below the given level, clamped to 0,
	/// or the last index if no game is above it. Example: levels 0, 5, 10 with level 7 give index
	/// 1.
	/// </summary>
	private int GetActiveGameIndex(int level)
	{
		for (var gameFlowIndex = 0; gameFlowIndex < gameFlow.Games.Count; gameFlowIndex++)
		{
			var game = gameFlow.Games[gameFlowIndex];
			if (game.Level > level)
			{
				var activeIndex = gameFlowIndex - 1;
				if (activeIndex < 0)
				{
					activeIndex = 0;
				}
				return activeIndex;
			}
		}

		return gameFlow.Games.Count - 1;
	}

	private IEnumerator Animate(int currentLevel)
	{
		// Clamping keeps a player who is past this lobby shown at its last portal.
		var level = Mathf.Clamp(currentLevel, 0, GetMaxLobbyLevel());
		var activeItem = GetActiveGameIndex(level);

		// The scroll target is counted from this lobby's first portal, clamped between 0 and
		// currentLevel.
		lobbyScrollView.SetActiveItem(Mathf.Clamp(activeItem - startPortalIndex, 0, currentLevel));
		// If the active game comes before this lobby's first portal, nothing is highlighted.
		if (activeItem >= startPortalIndex)
		{
			ActivePrevPortals(activeItem);
			// point is how many levels the player is past the active game's starting level.
			var point = level - gameFlow.Games[activeItem].Level;
			if (animationComponent != null)
			{
				// If this is not the current lobby, or the player arrived from another lobby, the
				// intro is sampled at time 100 so its end state shows at once, and the portal is
				// set without animation.
				if (!IsCurrectLobby() || IsPreviosSceneIsLobby())
				{
					animationComponent.gameObject.SampleAnimation(animationComponent.clip, 100);
					ActiveCurrentPortalWithoutAnimation(activeItem, point);
				}
				else
				{
					animationComponent.Play("intro");
					var length = animationComponent["intro"].length;
					
					// The highlight starts one second before the intro ends.
					yield return new WaitForSeconds(length - 1);
					yield return StartCoroutine(ActiveCurrentPortal(activeItem, point));
				}
			}
			else
			{
				yield return StartCoroutine(ActiveCurrentPortal(activeItem, point));
			}
		}
	}

	private void ConnectFacebook()
	{
		var facebook = BaseGenericSingleton<FacebookManager>.Instance;
		if (facebook.supportFacebook)
		{
			facebook.RequestFinished += Facebook_RequestFinished;
			facebook.Connect(Location.start);
		}
	}

	private void Initialize()
	{
		InitializePortals();

		var gameLogic = GameContext.GameLogic;
		gameLogic.ResetFee();
		gameFlow = GameContext.GameFlow;

		coinsController.Initialize(gameLogic.Coins);
		diamondsController.Initialize(gameLogic.Diamonds);
		EventDelegate.Set(rateUsButton.onClick, RateUs);
	}

	private void InitializePortals()
	{
		for (var index = 0; index < portals.Length; index++)
		{
			var portal = portals[index];
			portal.Click += Portal_Click;
			// Serialized portals map to consecutive game indices starting at startPortalIndex. The
			// additional portal gets index 0 and is kept out of the map.
			var realIndex = index + startPortalIndex;
			portal.Index = realIndex;
			portalsByIndex[realIndex] = portal;
		}

		if (additionalPortal != null)
		{
			additionalPortal.Click += Portal_Click;
			additionalPortal.Index = 0;
		}
	}

	private bool IsCurrectLobby()
	{
		var scenesManager = BaseGenericSingleton<ScenesManager>.Instance;

		return scenesManager.IsCorrectLobby;
	}

	/// <summary>
	/// Compares the previous scene name with every game's scene name using string.Equals, which is
	/// case-sensitive and ordinal.
	/// </summary>
	private bool IsPreviosSceneIsGame()
	{
		string previosScene = BaseGenericSingleton<ScenesManager>.Instance.PreviousScene;
		var games = GameContext.GameFlow.Games;
		foreach (Game game in games)
		{
			if (game.Scene.Name.Equals(previosScene))
			{
				return true;
			}
		}
		return false;
	}

	private bool IsPreviosSceneIsLobby()
	{
		string previosScene = BaseGenericSingleton<ScenesManager>.Instance.PreviousScene;
		var lobbies = GameContext.GameFlow.Lobbies;
		foreach (Lobby lobby in lobbies)
		{
			if (lobby.Scene.Name.Equals(previosScene))
			{
				return true;
			}
		}
		return false;
	}

	private void RateUs()
	{
		BaseGenericSingleton<SlibBridge>.Instance.LaunchSync(true);
	}

	private IEnumerator ShowYouAreHere(int activeItem, int point)
	{
		var activePortal = portalsByIndex[activeItem];
		// At point 0, or at point 1 of the first portal, the pointer marks the portal itself.
		// Otherwise it waits 0.5 s per point beyond the first (capped at 20 s) and then marks
		// points[point - 1]. Example: point 4 waits 1.5 s and targets points[3].
		if (point == 0 || (activeItem == 0 && point == 1))
		{
			youAreHereAnimation.ShowPortal(activePortal);
		}
		else
		{
			yield return new WaitForSeconds(Mathf.Clamp(0.5f * (point - 1), 0f, 20f));
			youAreHereAnimation.ShowPoint(activePortal.points[point - 1]);
		}
	}

	private IEnumerator StartGame(int index)
	{
		// index is the value set in InitializePortals and is used directly as a position in the
		// game list.
		var game = GameContext.GameFlow.Games[index];
		BaseGenericSingleton<ScenesManager>.Instance.LoadGame(game);

		yield return null;
	}

	private void UnsybscribeFromPortals()
	{
		foreach (Portal portal in portalsByIndex.Values)
		{
			portal.Click -= Portal_Click;
		}

		if (additionalPortal != null)
		{
			additionalPortal.Click -= Portal_Click;
		}
	}
}

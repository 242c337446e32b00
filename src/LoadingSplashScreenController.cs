/*
 * Shows a loading bar that follows ScenesManager.LevelLoadingProgress but keeps creeping forward
 * on its own. DontDestroyOnLoad keeps it alive across the scene change, and it destroys itself
 * when ScenesManager raises LevelLoaded.
 */
using UnityEngine;

public class LoadingSplashScreenController : MonoBehaviour
{
	private const float FAKE_PROGRESS_DELTA = 0.003f;

	[SerializeField] protected UIHorizontallyScaleScrollBar scrollBar;

	private ScenesManager scenesManager;
	
	protected void FixedUpdate()
		{
			if (scrollBar.Value <= 1)
			{
				float progress = 0;
				if (scenesManager != null)
				{
					progress = scenesManager.LevelLoadingProgress;
				}

				// Real progress ahead of the bar snaps the bar to it; otherwise the bar creeps
				// forward. With the bar at 0.5 and progress at 0.4 (lead 0.1) it gains 0.003 per
				// step; at 0.75 over 0.4 (lead 0.35) it gains only 0.00015.
				if (progress > scrollBar.Value)
				{
					scrollBar.Value = progress;
				}
				else if (scrollBar.Value - progress < 0.3f)
				{
					scrollBar.Value += FAKE_PROGRESS_DELTA;
				}
				else
				{
					scrollBar.Value += 0.00015f;
				}
			}
		}

	protected void Start()
	{
		scenesManager = ScenesManager.Instance;
		scenesManager.LevelLoaded += this.ScenesManager_LevelLoaded;

		DontDestroyOnLoad(gameObject);
	}

	protected void OnDestroy()
	{
		if (scenesManager != null)
			scenesManager.LevelLoaded -= this.ScenesManager_LevelLoaded;
	}

	private void ScenesManager_LevelLoaded()
	{
		gameObject.SetActive(false);
		Destroy(gameObject);
	}
}

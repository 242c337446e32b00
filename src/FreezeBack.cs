/*
 * Fades four corner overlays and a background in each time the object is enabled. When the freeze
 * bonus ends, it fades them out and deactivates the object once the background fade finishes.
 */
using UnityEngine;

public class FreezeBack : MonoBehaviour
{
	public TweenAlpha leftTop;
	public TweenAlpha leftBottom;
	public TweenAlpha rightTop;
	public TweenAlpha rightBottom;
	
	public TweenAlpha background;

	private GameObject gameObjectCached;

	private void Awake()
	{
		gameObjectCached = gameObject;

		// Subscribed in Awake so the exit message is received for the lifetime of the object.
		Messenger<Fruit.FruitType>.AddListener(Events.MODE_BONUS_EXIT, ModeBonusExit);
	}

	private void OnDestroy()
	{
		Messenger<Fruit.FruitType>.RemoveListener(Events.MODE_BONUS_EXIT, ModeBonusExit);
	}

	private void OnEnable()
	{
		PlayForward();
	}

	private void PlayForward()
	{
		leftTop.PlayForward();
		leftBottom.PlayForward();
		rightTop.PlayForward();
		rightBottom.PlayForward();
		
		background.PlayForward();

		// Removes the deactivate callback that PlayReverse added, so a finished fade-in does not
		// hide the object.
		background.RemoveOnFinished(new EventDelegate(DeactivateObject));
	}

	private void PlayReverse()
	{
		leftTop.PlayReverse();
		leftBottom.PlayReverse();
		rightTop.PlayReverse();
		rightBottom.PlayReverse();
		
		background.PlayReverse();

		// Only the background's finish triggers deactivation; the corner tweens are assumed to
		// finish with it.
		background.AddOnFinished(DeactivateObject);
	}

	private void ModeBonusExit(Fruit.FruitType fruitType)
	{
		if (fruitType != Fruit.FruitType.FREEZE)
		{
			return;
		}

		PlayReverse();
	}

	private void DeactivateObject()
	{
		gameObjectCached.SetActive(false);
	}
}

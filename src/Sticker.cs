/*
 * A sticker that waits off-screen at viewport height VpYOut. On any bonus enter except bomb, it
 * shows the message and slides to VpYIn. On exit, it slides back and deactivates. Awake subscribes
 * before deactivating, so the listeners remain while the sticker is hidden.
 */
using UnityEngine;

public class Sticker : MonoBehaviour
{
    public float VpYOut;
    public float VpYIn;
	public UILabel label;
	private GameObject gameObjectCached;
	private Transform transformCached;
	private UISprite uiSprite;

	private void Awake()
	{
		transformCached = transform;
		gameObjectCached = gameObject;
		uiSprite = GetComponent<UISprite>();

        // The x of 0.5 centres the sticker horizontally. This needs ComboManager's uiCamera to be
        // available when Awake runs.
        transformCached.position = ComboManager.Instance.uiCamera.ViewportToWorldPoint(new Vector3(0.5f, VpYOut, 0f));

        gameObjectCached.SetActive(false);

		Messenger<Fruit.FruitType, string>.AddListener(Events.MODE_BONUS_ENTER, Show);
		Messenger<Fruit.FruitType>.AddListener(Events.MODE_BONUS_EXIT, Hide);
	}

	private void OnDestroy()
	{
		Messenger<Fruit.FruitType, string>.RemoveListener(Events.MODE_BONUS_ENTER, Show);
		Messenger<Fruit.FruitType>.RemoveListener(Events.MODE_BONUS_EXIT, Hide);
	}

    private void Show(Fruit.FruitType fruitType, string lbl)
	{
        if (fruitType == Fruit.FruitType.BOMB)
            return;

		gameObjectCached.SetActive(true);

		// The same message string serves both as the sprite name and as the label text.
		uiSprite.spriteName = lbl;
		label.text = lbl;

        var viewportPoint = ComboManager.Instance.uiCamera.ViewportToWorldPoint(new Vector3(0.5f, VpYIn,0f));

        LeanTween.moveY(gameObjectCached, viewportPoint.y, 0.4f).setEase(LeanTweenType.easeOutQuad);

	}

	private void OnCompleteMove()
	{
		gameObjectCached.SetActive(false);
	}

    private void Hide(Fruit.FruitType fruitType)
	{
        if (fruitType == Fruit.FruitType.BOMB)
            return;

        var viewportPoint = ComboManager.Instance.uiCamera.ViewportToWorldPoint(new Vector3(0.5f, VpYOut, 0f));

        // The sticker is deactivated only when the slide out completes.
        LeanTween.moveY(gameObjectCached, viewportPoint.y, 0.4f).setEase(LeanTweenType.easeOutQuad).setOnComplete(OnCompleteMove);
	}

}

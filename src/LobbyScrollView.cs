/*
 * Scrolls a clipped panel horizontally to an item; the first two items share the start position
 * and the last two share the end position.
 */
using UnityEngine;

public class LobbyScrollView : MonoBehaviour
{
	[SerializeField]
	protected UIPanel clipPanel;
	[SerializeField]
	protected float startOffset;
	[SerializeField]
	protected float itemSize;
	[SerializeField]
	protected int itemsCount;
	
	public void SetActiveItem(int index)
	{
		float position;
		if (index == 0 || index == 1)
		{
			position = startOffset;
		}
		else if (index == itemsCount - 1 || index == itemsCount - 2)
		{
			// This matches the general rule for index itemsCount - 2. Example: with itemsCount 10
			// and itemSize 200, indexes 8 and 9 both give startOffset - 1400.
			position = startOffset - (itemsCount - 3) * itemSize;
		}
		else
		{
			position = startOffset - (index - 1) * itemSize;
		}

		SetPosition(position);
	}

	private void SetPosition(float position)
	{
		Vector3 localPosition = clipPanel.cachedTransform.localPosition;
		localPosition.x = position;
			
		// SpringPanel moves the panel to the target with strength 100 rather than jumping there.
		SpringPanel.Begin(clipPanel.cachedGameObject, localPosition, 100);
	}
}

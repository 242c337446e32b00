/*
 * Writes clipY into the w component (height) of the sibling UIPanel's base clip region every
 * LateUpdate, in edit mode too, so an animated field resizes the clip.
 */
using UnityEngine;

[ExecuteInEditMode]
public class AnimatedPanelClipY : MonoBehaviour
{
	public float clipY;

	private UIPanel mPanel;

	private void OnEnable()
	{
		mPanel = GetComponent<UIPanel>();
		LateUpdate();
	}

	private void LateUpdate()
	{
		if (mPanel != null)
		{
			Vector4 baseClipRegion = mPanel.baseClipRegion;
			baseClipRegion.w = clipY;
			mPanel.baseClipRegion = baseClipRegion;
		}
	}
}

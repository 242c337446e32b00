/*
 * Writes clipX into the z component (width) of the sibling UIPanel's base clip region every
 * LateUpdate, in edit mode too, so an animated field resizes the clip.
 */
using UnityEngine;

[ExecuteInEditMode]
public class AnimatedPanelClip : MonoBehaviour
{
	public float clipX;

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
			baseClipRegion.z = clipX;
			mPanel.baseClipRegion = baseClipRegion;
		}
	}
}

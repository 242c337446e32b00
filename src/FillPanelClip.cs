/*
 * On Start, sizes the attached UIPanel's clip region to the screen in UI units, widened by how far
 * this object's widget bounds exceed those of usefulContent, centred on the panel origin.
 */
using UnityEngine;

public class FillPanelClip : MonoBehaviour
{
	[SerializeField]
	protected Transform usefulContent;

	protected void Start()
    {
        UIPanel component = GetComponent<UIPanel>();
        Vector2 size = GetSize();
        component.baseClipRegion = new Vector4(0f, 0f, size.x, size.y);
    }

    private Vector2 GetSize()
    {
        Vector2 result = new Vector2(Screen.width, Screen.height);
        UIRoot parent = NGUITools.FindInParents<UIRoot>(transform);
        // Converts pixels to virtual UI units using the root's scaling for the current screen
        // height.
        result *= parent.GetPixelSizeAdjustment(Screen.height);

        var contentWidth = NGUIMath.CalculateRelativeWidgetBounds(transform).size.x;
        var usefulWidth = NGUIMath.CalculateRelativeWidgetBounds(usefulContent).size.x;
        // e.g. content bounds 1200 wide and useful content 1000 wide add 200 to the clip width.
        result.x += contentWidth - usefulWidth;
        return result;
    }
}

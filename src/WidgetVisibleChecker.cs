/*
 * Keeps the child active only while the NGUI widget on this object reports itself visible,
 * checking in FixedUpdate in play and edit mode.
 */
using UnityEngine;

[RequireComponent(typeof(UIWidget))]
[ExecuteInEditMode]
public class WidgetVisibleChecker : MonoBehaviour 
{
    [SerializeField]
    protected GameObject child;

	private UIWidget widget;
    
	protected void Awake()
	{
		widget = GetComponent<UIWidget>();
	}

	protected void FixedUpdate()
	{
		if (child != null)
		{
			child.SetActive(widget.isVisible);
		}
	}
}

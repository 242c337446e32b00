/*
 * Steps an NGUI scroll bar left or right by one of PartsAmount evenly spaced positions, keeping
 * the value within 0..1.
 */
using UnityEngine;

/// <summary>
/// Simple controller for scrollbar.
/// </summary>
/// <remarks>
/// Warning: custom NGUI component.
/// </remarks>
public class UIScrollBarButtons : MonoBehaviour
{
    [SerializeField]
    protected UIScrollBar scrollBar;
    [SerializeField]
    protected UIButton leftButton;
    [SerializeField]
    protected UIButton rightButton;

    private float partCost;
    private int partsAmount;

    protected void Start()
    {
        EventDelegate.Set(leftButton.onClick, Left);
        EventDelegate.Set(rightButton.onClick, Right);
    }

    public int PartsAmount
    {
        get
        {
            return partsAmount;
        }
        set
        {
            partsAmount = value;
            // Positions run from 0 to 1 inclusive, so there are partsAmount - 1 steps; 5 parts
            // give steps of 0.25. Until this property is set, partCost is 0 and the buttons leave
            // the value unchanged.
            partCost = 1f / (partsAmount - 1);
        }
    }

    public void Left()
    {
        var value = scrollBar.value;
        var newValue = value - partCost;
        scrollBar.value = Mathf.Clamp01(newValue);
    }

    public void Right()
    {
        var value = scrollBar.value;
        var newValue = value + partCost;
        scrollBar.value = Mathf.Clamp01(newValue);
    }
}

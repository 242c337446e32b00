/*
 * One digit column of an odometer. It moves CurrentValue toward TargetValue at Speed units per
 * second and shifts its transform down by cellHight per unit, wrapping every 10, so a vertical
 * strip of digits shows the value mod 10. A column with a lowerColumn takes its target from that
 * column's current value divided by 10, hides its view while that target is 0, and raises
 * ActiveStateChanged each time the visibility flips.
 */
using System;
using UnityEngine;

public class OdometerColumnView : MonoBehaviour
{
    public OdometerColumnView lowerColumn;

	[SerializeField]
	protected float speed;

    [SerializeField]
    protected float cellHight = 70f;

    [SerializeField]
	protected GameObject view;

    private Transform cachedTransform;

    private UILabel[] labels;

    private bool? viewActive;

	public Transform CachedTransform
	{
		get
		{
			if (cachedTransform == null)
			{
				cachedTransform = transform;
			}
			return cachedTransform;
		}
	}

	public float CurrentValue { get; set; }

	public float Speed {
		get
		{
			return speed;
		}
		set
		{
			speed = value;
		}
	}

	public long TargetValue { get; set; }

    public event Action ActiveStateChanged;

    protected void Start()
    {
        labels = GetComponentsInChildren<UILabel>();
    }

    protected void Update()
    {
        if (lowerColumn != null)
        {
            // The 0.05 added before truncating makes this column step once the lower column is
            // within half a unit of the next ten; e.g. a lower value of 129.4 gives 12, and 129.6
            // gives 13.
            TargetValue = (int)((lowerColumn.CurrentValue / 10f) + 0.05f);
            // A zero target hides the column, so leading zeros are not shown; the lowest column
            // has no lowerColumn and is never hidden here.
            if (TargetValue == 0)
            {
                SetActiveView(false);
            }
            else
            {
                SetActiveView(true);   
            }
        }
        if (Math.Abs(CurrentValue - TargetValue) > float.Epsilon)
        {
            CurrentValue += Time.deltaTime * Speed;
            // While the step stays short of the target in the direction of Speed, the strip
            // follows the value. On overshoot, on a sign that points away from the target, or with
            // zero speed, the column snaps to the target.
            if ((Speed > 0 && CurrentValue < TargetValue) || (Speed < 0 && CurrentValue > TargetValue))
            {
                float y = GetPositionByValue(CurrentValue);
                SetPosition(y);
            }
            else
            {
                CurrentValue = TargetValue;
                SetPosition(GetPositionByValue(TargetValue));
            }
        }
        UpdateLabels();
    }

    public void ResetValue()
    {
        TargetValue = 0L;
        CurrentValue = 0f;
        SetPosition(0f);
    }

    public void SetValue(long value)
    {
        TargetValue = value;
    }

    private float GetPositionByValue(float value)
    {
        // e.g. a value of 23.5 with a cell height of 70 gives 3.5 * 70 = 245, negated to -245; C#
        // keeps the sign of the value in the remainder, so negative values move the strip the
        // other way.
        return cellHight * (value % 10f) * -1f;
    }

	private void OnActiveStateChanged()
	{
        var action = ActiveStateChanged;
		if (action != null)
		{
			action();
		}
	}

    private void SetActiveView(bool value)
    {
        // viewActive starts as null, so the first call always applies and raises the event.
        if (viewActive != value)
        {
            this.viewActive = value;
            view.SetActive(value);
            OnActiveStateChanged();
        }
    }

    private void SetPosition(float y)
    {
        Vector3 localPosition = CachedTransform.localPosition;
        localPosition.y = y;
        // Writing through the field works only because the property read above has filled it.
        cachedTransform.localPosition = localPosition;
    }

    private void UpdateLabels()
    {
        if (labels != null)
        {
            foreach (var label in labels)
            {
                label.ProcessText();
            }
        }
    }
}

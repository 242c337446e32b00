/*
 * Drives a row of OdometerColumnView digit columns. It sets a value only on the lowest-digit
 * column and a shared roll speed on all columns; each higher column takes its own target from the
 * column below. The speed is the value change divided by animationTime, so a change takes about
 * that long to roll. When a column shows or hides its view it raises ActiveStateChanged, and if
 * center is set, the next Update recentres this object horizontally on its widget bounds.
 */
using UnityEngine;

public class Odometer : MonoBehaviour
{
	[SerializeField]
	protected OdometerColumnView[] columns;

	[SerializeField]
	protected OdometerColumnView lowestDigitColumn;

    [SerializeField]
	protected float animationTime = 4f;

    [SerializeField]
    protected bool center = true;

    private UIPanel cachedPanel;

    private Transform cachedTransform;

	private bool needToRefreshPanel;

	private bool stateChanged;

	public float AnimationTime
	{
		get
		{
			return animationTime;
		}
		set
		{
			animationTime = value;
		}
	}

    public long TargetValue
    {
        get
        {
            return lowestDigitColumn.TargetValue;
        }
    }

    protected Transform CachedTransform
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

	protected void FixedUpdate()
	{
		if (needToRefreshPanel)
		{
			needToRefreshPanel = false;
		}
	}

	protected void Start()
	{
		foreach (OdometerColumnView odometerColumnView in columns)
		{
			odometerColumnView.ActiveStateChanged += Column_ActiveStateChanged;
		}
	}

	protected void Update()
	{
		if (center && stateChanged)
		{
			stateChanged = false;
			Transform cachedTransform = CachedTransform;
			Bounds bounds = NGUIMath.CalculateRelativeWidgetBounds(cachedTransform);
			Vector3 localPosition = cachedTransform.localPosition;
			// Moving by minus the bounds centre puts the centre of the visible digits on the
			// parent's origin; e.g. a centre of 40 sets x to -40.
			localPosition.x = bounds.center.x * -1f;
			cachedTransform.localPosition = localPosition;
		}
	}

    public void InitializeValue(long value)
    {
        // Setting the current target again does nothing and leaves the speeds unchanged.
        if (lowestDigitColumn.TargetValue == value)
        {
            return;
        }
        // With speed 0, neither direction test in OdometerColumnView.Update passes, so the columns
        // jump straight to their targets on the next frame.
        SetSpeedToColumns(0f);
        lowestDigitColumn.SetValue(value);
    }

    public void ShowNumber(int value)
    {
        // Values of 0 or below are ignored.
        if (value > 0)
        {
            // e.g. 2000 over 4 seconds rolls at 500 per second; the columns are reset to 0 first,
            // so the count runs up from zero.
            float speed = (float)value / animationTime;
            SetSpeedToColumns(speed);
            ResetColumns();
            lowestDigitColumn.SetValue(value);
        }
    }

    public void UpdateValue(long newValue)
    {
        if (lowestDigitColumn.TargetValue == newValue)
        {
            return;
        }
        // Speed is signed, so a lower value rolls backwards; e.g. going from 150 to 100 over 4
        // seconds gives -12.5 per second.
        float difference = (float)newValue - lowestDigitColumn.CurrentValue;
        float speed = difference / animationTime;
        SetSpeedToColumns(speed);
        lowestDigitColumn.SetValue(newValue);
    }

    private void Column_ActiveStateChanged()
	{
		stateChanged = true;
	}

    private void ResetColumns()
	{
		foreach (OdometerColumnView odometerColumnView in columns)
		{
			odometerColumnView.ResetValue();
		}
	}

	private void SetSpeedToColumns(float speed)
	{
		foreach (OdometerColumnView odometerColumnView in columns)
		{
			odometerColumnView.Speed = speed;
		}
	}
}

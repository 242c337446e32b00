/*
 * An odometer that creates and destroys digit columns under a UIGrid so that there is exactly one
 * column per decimal digit of the shown number. The columns are chained: columns[0] is the lowest
 * digit, and each new column's lowerColumn is the previous one. Only columns[0] gets a value, and
 * the others follow it each frame. After each change in count, the grid is repositioned and the
 * mask panel's clip is set to 80 units per column by 105 high.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ResizebleOdometer : MonoBehaviour
{
    [SerializeField]
    protected OdometerColumnView columnPrefab;

    [SerializeField]
    protected UIGrid grid;

    [SerializeField]
    protected UIPanel maskPanel;

    [SerializeField]
    protected float animationTime = 4f;

    private readonly List<OdometerColumnView> columns = new List<OdometerColumnView>();

    private Transform cachedTransform;

    /// <summary>
    /// Counts down from 99 to name each new column and is raised again when columns are removed, so
    /// names run opposite to list order.
    /// </summary>
    private int columnName = 99;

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

    public void ShowNumber(long value)
    {
        // Values of 0 or below are ignored.
        if (value > 0)
        {
            UpdateColumnsCount(value);
            float speed = (float)value / animationTime;
            SetSpeedToColumns(speed);
            ResetColumns();
            // Only the lowest column is given the value; higher columns work out their targets
            // from it every frame.
            columns[0].SetValue(value);
        }
    }

    public void UpdateNumber(long value)
    {
        if (value > 0)
        {
            UpdateColumnsCount(value);
            // Speed uses the previous target, not the value still rolling, so an update mid-roll
            // moves at the rate of the new jump; e.g. going from 500 to 700 over 4 seconds gives
            // 50 per second.
            long targetVal = columns[0].TargetValue;
            float speed = (float)(value - targetVal) / animationTime;
            SetSpeedToColumns(speed);
            columns[0].SetValue(value);
        }
    }

    protected void ResetColumns()
    {
        foreach (OdometerColumnView odometerColumnView in columns)
        {
            odometerColumnView.ResetValue();
        }
    }

    protected void SetSpeedToColumns(float speed)
    {
        foreach (OdometerColumnView odometerColumnView in columns)
        {
            odometerColumnView.Speed = speed;
        }
    }

    private void AddColumns(int columnsCount)
    {
        OdometerColumnView lowerColumn = null;
        // On later calls, the first new column chains onto the current highest column.
        if (columns.Count > 0)
        {
            lowerColumn = columns[columns.Count - 1];
        }
        for (int i = 0; i < columnsCount; i++)
        {
            GameObject columnObject = NGUITools.AddChild(grid.gameObject, columnPrefab.gameObject);
            NGUITools.SetLayer(columnObject, grid.gameObject.layer);
            // Names count down 99, 98, and so on; the custom format "##" prints no digits for 0.
            var name = columnName.ToString("##");
            columnName--;

            columnObject.name = name;
            OdometerColumnView column = columnObject.GetComponent<OdometerColumnView>();
            column.lowerColumn = lowerColumn;
            lowerColumn = column;
            columns.Add(column);
        }
        grid.animateSmoothly = false;
        // Adding repositions at once, while removal below only sets repositionNow, which defers
        // the layout to the grid's next update.
        grid.Reposition();
        maskPanel.baseClipRegion = new Vector4(0f, 0f, 80f * columns.Count, 105f);
    }

    private int GetNeededColumns(long value)
    {
        // Counts decimal digits by repeated division: 0 to 9 give 1, 12345 gives 5.
        int result = 1;
        long number = value;
        while (true)
        {
            number /= 10L;
            if (number == 0L)
            {
                break;
            }
            result++;
        }
        return result;
    }

    private void RemoveColumns(int columnsCountToRemove)
    {
        int index = columns.Count - columnsCountToRemove;
        for (int i = index; i < columns.Count; i++)
        {
            // The highest digits are removed from the end of the list; their objects are destroyed
            // before the list entries are dropped, because the loop reads them by index.
            DestroyImmediate(columns[i].gameObject);
        }
        columns.RemoveRange(index, columnsCountToRemove);
        // Giving back the names keeps the next added column's name continuous with the remaining
        // ones.
        columnName += columnsCountToRemove;
        grid.animateSmoothly = false;
        grid.repositionNow = true;
        maskPanel.baseClipRegion = new Vector4(0f, 0f, 80f * columns.Count, 105f);
    }

    private void UpdateColumnsCount(long value)
    {
        int neededColumns = GetNeededColumns(value);
        if (columns.Count < neededColumns)
        {
            AddColumns(neededColumns - columns.Count);
        }
        else if (columns.Count > neededColumns)
        {
            RemoveColumns(columns.Count - neededColumns);
        }
    }
}

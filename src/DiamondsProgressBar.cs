/*
 * Shows progress of a Diamonds object toward its next level as a slider and a label, and after a
 * stretch with no change swaps the label for a scrolling line naming the next-level target,
 * repeating at intervals. UpdateView is the only trigger: it does nothing unless the value
 * changed, otherwise it resets the label and running line, redraws, and restarts the idle
 * coroutine.
 */
using System;
using System.Collections;
using UnityEngine;

public class DiamondsProgressBar : MonoBehaviour
{
    [SerializeField] protected DiamondText format;

    [SerializeField] protected UILabel label;

    [SerializeField] protected UISlider progressBar;

    [SerializeField] protected RunningLine runningLine;

    [SerializeField] protected float timeAfterIdleToShowRunningLine;

    [SerializeField] protected float timeBetweenRunningLineRepeating;

    private int diamondsForNextLevel;

    private Diamonds diamondsLogic;

    /// <summary>
    /// -1 makes the first UpdateView redraw, as long as the diamond value is not -1.
    /// </summary>
    private long lastValue = -1;

    public void Initialize(Diamonds diamonds)
    {
        diamondsLogic = diamonds;
        UpdateView();
    }

    public void UpdateView()
    {
        if (lastValue != diamondsLogic.Value)
        {
            label.enabled = true;
            runningLine.Hide();
            // Stops the running Idle loop so only one idle timer runs; a fresh one starts below.
            StopAllCoroutines();
            UpdateLabelText();

            lastValue = diamondsLogic.Value;

            StartCoroutine(Idle());
        }
    }

    public enum DiamondText
    {
        Percentage,
        Value
    }

    #region Animation

    private IEnumerator Idle()
    {
        var startIdleTime = Time.time;
        // Waits timeAfterIdleToShowRunningLine seconds of game time before the first running line.
        while (Time.time - startIdleTime < timeAfterIdleToShowRunningLine)
            yield return null;

        // Loops until UpdateView stops it: hide the label, scroll the line until RunningLine
        // reports it finished, show the label, pause, repeat.
        while (true)
        {
            label.enabled = false;

            var line = string.Format("Next Level at [ffd000]{0}[-] Diamonds", StringUtility.FormatWithMetricPrefix(diamondsLogic.NextLevelValue));
            runningLine.Show(line);

            while (runningLine.IsShowing)
                yield return null;

            label.enabled = true;
            yield return new WaitForSeconds(timeBetweenRunningLineRepeating);
        }
    }
    #endregion

    private void UpdateLabelText()
    {
        // LevelProgress is clamped to 0..1 for the slider; e.g. 0.4567 shows 45.67% in Percentage
        // mode.
        var percent = Mathf.Clamp01((float)diamondsLogic.LevelProgress);
        progressBar.value = percent;

        switch (format)
        {
            case DiamondText.Percentage:
                label.text = (percent * 100).ToString("0.00") + "%";
                break;
            case DiamondText.Value:
                label.text = string.Format("{0} [ffd000]/ {1}[-]", StringUtility.FormatWithMetricPrefix(diamondsLogic.Value),
                    StringUtility.FormatWithMetricPrefix(diamondsLogic.NextLevelValue));
                break;
            default:
                throw new ArgumentOutOfRangeException();
        }
    }
}

/*
 * Counts down a whole number of seconds in real time, draining the sprite's fill and showing m:ss,
 * then raises TimeFinished.
 */
using System;
using System.Collections;
using UnityEngine;

public class CircleClock : MonoBehaviour
{
  public event Action TimeFinished;
  [SerializeField] protected UILabel label;
  [SerializeField] protected UISprite sprite;

  public void StartTime(int seconds)
  {
    StartCoroutine(Timer(seconds));
  }

  private void OnTimeFinished()
  {
    Action timeFinished = TimeFinished;
    if (timeFinished != null)
    {
      timeFinished();
    }
  }

  private IEnumerator Timer(int seconds)
  {
    // Real time since startup ignores Time.timeScale, so the countdown keeps running while the
    // game is paused.
    float startTime = Time.realtimeSinceStartup;
    int lastRoundDelta = 0;
    UpdateLabel(seconds);
    // Ends once the full count has elapsed, and zero seconds fires TimeFinished at once. Example:
    // 180 shows 3:00, then 2:59 after the first second.
    while (lastRoundDelta < seconds)
    {
      float delta = Time.realtimeSinceStartup - startTime;
      sprite.fillAmount = 1 - (delta / seconds);
      int roundDelta = (int)delta;
      if (roundDelta - lastRoundDelta > 0)
      {
        lastRoundDelta = roundDelta;
        UpdateLabel(seconds - roundDelta);
      }
      yield return null;
    }
    OnTimeFinished();
  }

  private void UpdateLabel(int seconds)
  {
    int minutes = seconds / 60;
    int secondsOfMinute = seconds - 60 * minutes;
    label.text = string.Format("{0}:{1:00}", minutes, secondsOfMinute);
  }
}

/*
 * Lobby portal that shows a locked or playable button and lights a row of progress points. Active
 * unlocks it either by playing its activation clip or by switching the buttons directly.
 * ActivePoints lights the first count points and records the last one in LastPoint. A click raises
 * Click only while the play button is active; otherwise it plays the locked clip.
 */
using UnityEngine;
using System;
using System.Collections;

public class Portal : MonoBehaviour
{
  public enum PortalType
  {
    Normal,
    ToPreviousLobby,
    ToNextLobby
  }
  private Animation myAnimation;
  [SerializeField] protected GameObject buttonLocked;
  [SerializeField] protected GameObject buttonPlay;
  public PortalType type;
  public PortalPoint[] points;
  public event EventHandler Click;

  public Animation Animation
  {
    get
    {
      if (myAnimation == null)
      {
        myAnimation = GetComponent<Animation>();
      }
      return (myAnimation);
    }
  }

  public Transform ButtonPosition
  {
    get
    {
      return (buttonPlay.transform);
    }
  }

  public int Index
  {
    get;
    set;
  }

  public PortalPoint LastPoint
  {
    get;
    private set;
  }

  public int PointCount
  {
    get
    {
      return (points.Length);
    }
  }

  public void Active(bool animated)
  {
    if (animated)
    {
      // The animated path plays the clip only when the Animation component is enabled; it does not
      // switch the buttons here.
      if (GetComponent<Animation>().enabled)
      {
        Animation.Play("level-activate");
        AudioManager.PlaySound("PortalActive");
      }
    }
    else if (buttonPlay != null)
    {
      buttonPlay.SetActive(true);
      buttonLocked.SetActive(false);
    }
  }

  public void ActivePoints(int count, bool animated)
  {
    if (points != null && points.Length > 0)
    {
      // count must not exceed the number of points; with count 3, LastPoint is points[2].
      if (count > 0)
      {
        LastPoint = points[count - 1];
      }
      if (!animated)
      {
        for (int i = 0; i < count ; i++)
        {
          PortalPoint p = points[i];
          if (p)
          {
            points[i].Active(false);
          }
        }
      }
      else if (enabled && gameObject.activeSelf)
      {
        // Coroutines can't start on an inactive object, so animated lighting is skipped in that
        // case.
        StartCoroutine(AnimatePoints(count));
      }
    }
  }

  protected void InvokeOnClick()
  {
    if (Click != null)
    {
      Click(this, EventArgs.Empty);
    }
  }

  protected void OnClick()
  {
    if (buttonPlay.gameObject.activeSelf)
    {
      InvokeOnClick();
    }
    else if (!Animation.isPlaying)
    {
      Animation.Play("level-locked");
      AudioManager.PlaySound("PortalLocked");
    }
  }

  private IEnumerator AnimatePoints(int count)
  {
    for (int i = 0; i < count; i++)
    {
      PortalPoint point = points[i];
      if (point)
      {
        point.Active(true);
        // Half a second between lit points; null entries are skipped with no wait.
        yield return new WaitForSeconds(0.5f);
      }
    }
  }
}

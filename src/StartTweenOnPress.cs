/*
 * Plays one set of UI tweens when the object is pressed (or, for Type.Drag, when a drag starts)
 * and another set when it is released, each with an optional sound. A flag makes the two sets
 * alternate, so a repeated press or release without the opposite event does nothing. Each play
 * disables the other set and restarts the chosen tweens from the object's current position, scale
 * or rotation, so switching mid-tween carries on from where the object is.
 */
using System.Collections.Generic;
using UnityEngine;

public class StartTweenOnPress : MonoBehaviour
{
	public enum Type
	{
		Press = 0,
		Drag = 1
	}

	[SerializeField]
	protected UITweener[] tweensToPressed;

	[SerializeField]
	protected UITweener[] tweensToUnpressed;

	public Type type;

    public string pressedSoundKey;

    public string unpressedSoundKey;

	/// <summary>
	/// True after the pressed set has played and until the unpressed set plays; it gates both Play
	/// methods.
	/// </summary>
	private bool pressedTweensWasPlayed;

	private List<UITweener> pressedTweenList;

	private List<UITweener> unpressedTweenList;

	public List<UITweener> TweensToPressed
	{
		get
		{
			// Both lists are built together on first access to either property, and null array
			// entries are skipped.
			if (pressedTweenList == null)
			{
                CreateTweens();
            }

			return pressedTweenList;
		}
	}

	public List<UITweener> TweensToUnpressed
	{
		get
        {
            if (unpressedTweenList == null)
			{
                CreateTweens();
            }
			return unpressedTweenList;
		}
	}

	public void OnDragStart()
	{
		if (base.enabled && type == Type.Drag)
		{
			PlayPressedTweens();
		}
	}

	public void OnPress(bool pressed)
	{
		if (!base.enabled)
		{
			return;
		}

		if (pressed)
		{
			// In Drag mode a press does not start the pressed set; OnDragStart does.
			if (type == Type.Press)
			{
				PlayPressedTweens();
			}
		}
		else
		{
			// A release tries the unpressed set in both modes, but it plays only if the pressed
			// set ran first.
			PlayUnpressedTweens();
		}
	}

	private void AddTweens(List<UITweener> list, UITweener[] array)
	{
		for (int i = 0; i < array.Length; i++)
		{
			UITweener tweener = array[i];
			if (tweener != null)
			{
				list.Add(tweener);
			}
		}
	}

	private void CreateTweens()
	{
		pressedTweenList = new List<UITweener>();
		unpressedTweenList = new List<UITweener>();
		// The fields are assigned just above, so these property reads do not call CreateTweens
		// again.
		AddTweens(TweensToPressed, tweensToPressed);
		AddTweens(TweensToUnpressed, tweensToUnpressed);
	}

    private void Play(IEnumerable<UITweener> toPlay, IEnumerable<UITweener> toStop)
    {
        foreach (UITweener tweener in toStop)
        {
			if (tweener != null)
			{
				tweener.enabled = false;
			}
        }

        foreach (UITweener tweener in toPlay)
		{
			if (tweener != null)
			{
                // Resetting tweenFactor and setting from to the current value makes PlayForward
                // run from where the object is now to each tween's to value; e.g. a scale released
                // at 0.95 partway from 1 to 0.9 runs from 0.95.
                tweener.tweenFactor = 0f;
				TweenPosition tweenPosition = tweener as TweenPosition;
				if (tweenPosition != null)
				{
					tweenPosition.from = tweenPosition.value;
				}
				else
				{
                    TweenScale tweenScale = tweener as TweenScale;
                    if (tweenScale != null)
                    {
                        tweenScale.from = tweenScale.value;
                    }
                    else
                    {
                        TweenRotation tweenRotation = tweener as TweenRotation;
                        if (tweenRotation != null)
                        {
                            // The rotation value is a quaternion, so its Euler angles are used as
                            // the start.
                            tweenRotation.from = tweenRotation.value.eulerAngles;
                        }
                    }
                }
                tweener.PlayForward();
            }
		}
	}

	private void PlayPressedTweens()
	{
        if (!pressedTweensWasPlayed)
        {
            pressedTweensWasPlayed = true;
            // An empty or null key plays no sound.
            if (!string.IsNullOrEmpty(pressedSoundKey))
            {
                AudioManager.PlaySound(pressedSoundKey);
            }
            Play(TweensToPressed, TweensToUnpressed);
        }
    }

    private void PlayUnpressedTweens()
	{
		if (pressedTweensWasPlayed)
		{
			pressedTweensWasPlayed = false;
            if (!string.IsNullOrEmpty(unpressedSoundKey))
            {
                AudioManager.PlaySound(unpressedSoundKey);
            }
			Play(TweensToUnpressed, TweensToPressed);
		}
	}
}

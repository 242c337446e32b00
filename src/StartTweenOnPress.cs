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

	private bool pressedTweensWasPlayed;

	private List<UITweener> tweensToPressed1;

	private List<UITweener> tweensToUnpressed1;

	public List<UITweener> TweensToPressed
	{
		get
		{
			if (tweensToPressed1 == null)
			{
                CreateTweens();
            }

			return tweensToPressed1;
		}
	}

	public List<UITweener> TweensToUnpressed
	{
		get
        {
            if (tweensToUnpressed1 == null)
			{
                CreateTweens();
            }
			return tweensToUnpressed1;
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
			if (type == Type.Press)
			{
				PlayPressedTweens();
			}
		}
		else
		{
			PlayUnpressedTweens();
		}
	}

	private void AddTweens(List<UITweener> list, UITweener[] array)
	{
		for (int i = 0; i < array.Length; i++)
		{
			UITweener uITweener = array[i];
			if (uITweener != null)
			{
				list.Add(uITweener);
			}
		}
	}

	private void CreateTweens()
	{
		tweensToPressed1 = new List<UITweener>();
		tweensToUnpressed1 = new List<UITweener>();
		AddTweens(TweensToPressed, tweensToPressed);
		AddTweens(TweensToUnpressed, tweensToUnpressed);
	}

    private void Play(IEnumerable<UITweener> toPlay, IEnumerable<UITweener> toStop)
    {
        foreach (UITweener uITweener in toStop)
        {
			if (uITweener != null)
			{
				uITweener.enabled = false;
			}
        }

        foreach (UITweener uITweener2 in toPlay)
		{
			if (uITweener2 != null)
			{
                uITweener2.tweenFactor = 0f;
				TweenPosition tweenPosition = uITweener2 as TweenPosition;
				if (tweenPosition != null)
				{
					tweenPosition.from = tweenPosition.value;
				}
				else
				{
                    TweenScale tweenScale = uITweener2 as TweenScale;
                    if (tweenScale != null)
                    {
                        tweenScale.from = tweenScale.value;
                    }
                    else
                    {
                        TweenRotation tweenRotation = uITweener2 as TweenRotation;
                        if (tweenRotation != null)
                        {
                            tweenRotation.from = tweenRotation.value.eulerAngles;
                        }
                    }
                }
                uITweener2.PlayForward();
            }
		}
	}

	private void PlayPressedTweens()
	{
        if (!pressedTweensWasPlayed)
        {
            pressedTweensWasPlayed = true;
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

/*
 * Highlights one sprite in an array according to the scroll bar's value. When the selection moves,
 * it recolours the old and new sprites, plays an optional sound and raises Changed. It updates at
 * Start, when Initialize replaces the sprites, and on each scroll bar change while the component
 * is enabled.
 */
using System;
using UnityEngine;

/// <summary>
/// A set of indicator sprites on the scroll bar.
/// </summary>
/// <remarks>
/// Warning: experimental/internal test component.
/// </remarks>
public class UIScrollBarIndicator : MonoBehaviour
{
    public UISprite[] sprites;
    [SerializeField]
    protected UIScrollBar scrollBar;
    [SerializeField]
    protected Color selectedColor;
    [SerializeField]
    protected string spriteChangingSoundKey;
    [SerializeField]
    protected Color unselectedColor;


	public event Action Changed;


    public UISprite CurrentSprite
    {
        get;
        set;
    }

    public bool IsLastSpriteActive
    {
        get
        {
            return CurrentSprite == sprites[sprites.Length - 1];
        }
    }

    public bool IsFirstSpriteActive
    {
        get
        {
            return CurrentSprite == sprites[0];
        }
    }


    protected void Start()
    {
        UpdateCurrentSprite();
        EventDelegate.Add(scrollBar.onChange, OnChange);
    }


    public void Initialize(UISprite[] spritesArray)
    {
        sprites = spritesArray;
        UpdateCurrentSprite();
    }


	protected void OnChanged()
	{
		var handler = Changed;

		if (handler != null)
		{
			handler();
		}
	}

    private UISprite GetSpriteByValue(float value)
    {
        // With 4 sprites, a value of 0.3 gives 1.2 and index 1, 0.5 gives index 2, and 1.0 gives
        // 4, which the clamp turns into the last index, 3.
        var index = Mathf.Lerp(0, sprites.Length, value);
        var cleanIndex = (int)Mathf.Clamp(index, 0, sprites.Length - 1);
        var result = sprites[cleanIndex];
        
        return result;
    }

    private void OnChange()
    {
        if (enabled)
        {
            UpdateCurrentSprite();
        }
    }

    private void SetCurrentSprite(UISprite value)
    {
        // Selecting the same sprite again does nothing, so the sound and Changed do not repeat
        // while scrolling within one segment.
        if (CurrentSprite != value)
        {
            if (!string.IsNullOrEmpty(spriteChangingSoundKey))
            {
                AudioManager.PlaySound(spriteChangingSoundKey);
            }

            if (CurrentSprite != null)
            {
                CurrentSprite.color = unselectedColor;
            }

            CurrentSprite = value;

            if (CurrentSprite != null)
            {
                CurrentSprite.color = selectedColor;
            }
            
			OnChanged();
        }
    }

    private void UpdateCurrentSprite()
    {
        // A null or empty array leaves the current selection as it is.
        if (sprites != null && sprites.Length > 0)
        {
            var newSprite = GetSpriteByValue(scrollBar.value);
            SetCurrentSprite(newSprite);
        }
    }
}

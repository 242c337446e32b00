/*
 * In TV mode, drives NGUI with an on-screen cursor steered by the Horizontal, Vertical and Submit
 * input axes. Start waits for SlibBridge, then creates three MouseOrTouch records, turns off the
 * UI camera's own input sources, installs OnCustomInput and shows the cursor view; outside TV mode
 * the component disables itself. Each Update smooths the axes, moves and clamps the cursor,
 * projects it to screen space and stores it with the submit state in CustomInput. When NGUI calls
 * OnCustomInput, ProcessMouse turns that stored state into hover, move, press and release handling
 * for the UI camera.
 */
using System.Collections;
using UnityEngine;

public class CursorManager : BaseGenericSingleton<CursorManager>
{
    #region CustomInput
    /// <summary>
    /// Holds the cursor as mouse state; only button 0 is mapped, to Submit, and other indexes
    /// always return false.
    /// </summary>
    private static class CustomInput
    {
        public static Vector2 mousePosition;

        private static bool lastSubmit;
        private static bool submit;

        public static bool GetMouseButton(int buttonIndex)
        {
            if (buttonIndex == 0)
                return submit;

            return false;
        }
        /// <summary>
        /// True only on the SetMouse call where submit turned on; GetMouseButtonUp is the reverse.
        /// </summary>
        public static bool GetMouseButtonDown(int buttonIndex)
        {
            if (buttonIndex == 0)
                return submit && !lastSubmit;

            return false;
        }
        public static bool GetMouseButtonUp(int buttonIndex)
        {
            if (buttonIndex == 0)
                return !submit && lastSubmit;

            return false;
        }

        public static void SetMouse(Vector2 position, bool submitValue)
        {
            // The previous value is kept before overwriting, so the Down and Up checks compare two
            // consecutive SetMouse calls.
            lastSubmit = submit;

            submit = submitValue;
            mousePosition = position;
        }
    }
    #endregion

    [SerializeField]
    protected GameObject view;

    [SerializeField]
    protected Transform cursor;

    [SerializeField]
    protected float speed = 700f;

    /// <summary>
    /// One record for each of three mouse buttons; buttons 1 and 2 copy the position of button 0.
    /// </summary>
    private UICamera.MouseOrTouch[] mMouse;
    /// <summary>
    /// The object that last got OnHover(true), cleared after it gets OnHover(false).
    /// </summary>
    private static GameObject mHover;


    private Camera cachedCamera;
    private float horizontal;

    /// <summary>
    /// Bounds of the cursor's local position, set by InitializeCorners.
    /// </summary>
    private Vector2 leftButtom;
    /// <summary>
    /// Time after which a raycast runs even without movement or a press.
    /// </summary>
    private float mNextRaycast;
    private Vector2 rightTop;
    private UICamera uiCamera;
    private float vertical;

    private bool useCursor;

    protected IEnumerator Start ()
	{
		// Waits one frame at a time until SlibBridge is ready before reading TV mode.
		while (!SlibBridge.IsComponentReady())
			yield return null;

		if (SlibBridge.IsTvMode())
		{
			mMouse = new[] { new UICamera.MouseOrTouch(), new UICamera.MouseOrTouch(), new UICamera.MouseOrTouch() };

			InitializeCamera();
			InitializeCorners();

			useCursor = true;

		    view.gameObject.SetActive(true);
		}
		else
		{
			// Disabled, so Update never runs outside TV mode.
			enabled = false;
		}
	}

    protected void Update ()
	{
		if (useCursor)
		{
			FreeUpdate();
		}
	}

    private void FreeUpdate()
    {
        // Each frame halves the gap to the raw axis; holding 1 from rest gives 0.5, 0.75, 0.875,
        // easing both start and stop.
        horizontal = Lerp(horizontal, Input.GetAxisRaw("Horizontal"));
        vertical = Lerp(vertical, Input.GetAxisRaw("Vertical"));

        var submit = Input.GetAxisRaw("Submit");

        var move = new Vector3(horizontal, vertical) * speed;
        var pos = cursor.localPosition;
        // At full axis and speed 700, the cursor moves 700 local units per second.
        pos += move * RealTime.deltaTime;

        pos.x = Mathf.Clamp(pos.x, leftButtom.x, rightTop.x);
        pos.y = Mathf.Clamp(pos.y, leftButtom.y, rightTop.y);
        pos.z = 0f;

        cursor.localPosition = pos;

        var screenPos = cachedCamera.WorldToScreenPoint(cursor.position);
        // Submit counts as pressed only when its axis is above zero.
        CustomInput.SetMouse(screenPos, submit > 0f);
    }

    private Vector2 GetScreenSize()
	{
		var size = NGUITools.screenSize;

		// The larger side is always treated as width, whatever the orientation.
		return new Vector2(Mathf.Max(size.x, size.y), Mathf.Min(size.x, size.y));
	}
	
	private void InitializeCamera ()
	{
		uiCamera = UICamera.FindCameraForLayer( gameObject.layer);
		// The camera's built-in sources are switched off, so onCustomInput is the only input path.
		UICamera.currentScheme = UICamera.ControlScheme.Mouse;

		uiCamera.useController = false;
		uiCamera.useKeyboard = false;
	    uiCamera.useMouse = false;
	    uiCamera.useTouch = false;

        UICamera.onCustomInput = OnCustomInput;

		cachedCamera = uiCamera.cachedCamera;
	}
	
	private void InitializeCorners()
	{
		var size = GetScreenSize();
		var aspect = size.x / size.y;

		// Height is fixed at 1536 units and width follows the aspect; for 1920x1080, width is
		// about 2730.7, giving x within ±1365.3 and y within ±768.
		var lenght = 1536f;
		var width = lenght * aspect;

		leftButtom.x = -width / 2;
		rightTop.x = width / 2;

		leftButtom.y = -lenght / 2;
		rightTop.y = lenght / 2;
	}
	
	private float Lerp (float x1, float x2)
	{
		return Mathf.Lerp(x1, x2, 0.5f);
	}

    private void OnCustomInput()
    {
        ProcessMouse();
    }

    private void ProcessMouse()
    {
        UICamera.lastTouchPosition = CustomInput.mousePosition;
        // Delta is measured against the previous position; a squared delta above 0.001 counts as
        // movement.
        mMouse[0].delta = UICamera.lastTouchPosition - mMouse[0].pos;

        mMouse[0].pos = UICamera.lastTouchPosition;

        var moved = mMouse[0].delta.sqrMagnitude > 0.001f;

        for (var i = 1; i < 3; ++i)
        {
            mMouse[i].pos = mMouse[0].pos;
            mMouse[i].delta = mMouse[0].delta;
        }

        var pressed = false;
        var isDown = false;

        // Checks three buttons, but only index 0 can report a press.
        for (var i = 0; i < 3; ++i)
        {
            if (CustomInput.GetMouseButtonDown(i))
            {
                isDown = true;
                pressed = true;
            }
            else if (CustomInput.GetMouseButton(i))
            {
                pressed = true;
            }
        }

        // Raycasts on a press or movement, otherwise at most every 0.02 seconds; with no hit, the
        // hovered object falls back to fallThrough.
        if (pressed || moved || mNextRaycast < RealTime.time)
        {
            mNextRaycast = RealTime.time + 0.02f;

            if (!UICamera.Raycast(CustomInput.mousePosition))
            {
                UICamera.hoveredObject = UICamera.fallThrough;
            }

            for (var i = 0; i < 3; i++)
            {
                mMouse[i].current = UICamera.hoveredObject;
            }
        }

        var hoverChanged = mMouse[0].last != mMouse[0].current;

        UICamera.currentTouch = mMouse[0];
        UICamera.currentTouchID = -1;

        if (moved && UICamera.onMouseMove != null)
        {
            UICamera.onMouseMove(UICamera.currentTouch.delta);
            UICamera.currentTouch = null;
        }

        // Hover is removed only when the hovered object changed and a press just began or nothing
        // is held.
        if (isDown || !pressed)
        {
            if (mHover != null && hoverChanged)
            {
                if (UICamera.onHover != null) UICamera.onHover(mHover, false);
                UICamera.Notify(mHover, "OnHover", false);

                mHover = null;
            }
        }

        for (var i = 0; i < 3; ++i)
        {
            var down = CustomInput.GetMouseButtonDown(i);
            var unpress = CustomInput.GetMouseButtonUp(i);

            UICamera.currentTouch = mMouse[i];
            // Buttons get touch IDs -1, -2, -3 and keys Mouse0 to Mouse2.
            UICamera.currentTouchID = -1 - i;
            UICamera.currentKey = KeyCode.Mouse0 + i;

            if (down)
            {
                // A new press records its camera; while a press is held, that camera is restored
                // as current.
                UICamera.currentTouch.pressedCam = UICamera.currentCamera;

            }
            else if (UICamera.currentTouch.pressed != null)
            {
                UICamera.currentCamera = UICamera.currentTouch.pressedCam;
            }

            uiCamera.ProcessTouch(down, unpress);
            UICamera.currentKey = KeyCode.None;
        }

        // The new hover target is announced only while no button is held.
        if (!pressed && hoverChanged)
        {
            mHover = mMouse[0].current;

            UICamera.currentTouch = mMouse[0];
            UICamera.currentTouchID = -1;

            if (UICamera.onHover != null) UICamera.onHover(mHover, true);
            UICamera.Notify(mHover, "OnHover", true);
        }

        UICamera.currentTouch = null;

        // last is updated at the end, so next frame's hoverChanged compares against this frame's
        // target.
        mMouse[0].last = mMouse[0].current;

        for (var i = 1; i < 3; i++)
        {
            mMouse[i].last = mMouse[0].last;
        }
    }
}

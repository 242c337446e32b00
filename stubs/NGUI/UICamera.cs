// Stand-in for NGUI's UICamera (NGUI cannot run here): the camera that sends the interface's
// touches and clicks as messages. Here the player delivers taps itself and records where and
// through which camera; a script's own input (onCustomInput) can still press and click through
// ProcessTouch. There is no physics, so a raycast hits nothing.
using System;
using System.Linq;
using UnityEngine;

public class UICamera : MonoBehaviour
{
    public enum ControlScheme
    {
        Mouse,
        Touch
    }

    /// <summary>One pointer: where it is, what it is over, and what it pressed.</summary>
    public class MouseOrTouch
    {
        public Vector2 pos;
        public Vector2 delta;
        public GameObject last;
        public GameObject current;
        public GameObject pressed;
        public Camera pressedCam;
    }

    public static Camera currentCamera;
    public static ControlScheme currentScheme = ControlScheme.Touch;
    public static MouseOrTouch currentTouch;
    public static int currentTouchID = -1;
    public static KeyCode currentKey = KeyCode.None;
    public static Vector2 lastTouchPosition;
    public static Vector3 lastWorldPosition;
    public static GameObject hoveredObject;
    public static GameObject fallThrough;
    public static Action onCustomInput;
    public static Action<Vector2> onMouseMove;
    public static Action<GameObject, bool> onHover;

    public bool useMouse = true;
    public bool useTouch = true;
    public bool useKeyboard = true;
    public bool useController = true;

    public Camera cachedCamera
    {
        get { return GetComponent<Camera>(); }
    }

    protected void Update()
    {
        if (onCustomInput != null)
            onCustomInput();
    }

    /// <summary>The interface camera for objects of that layer: the one on that layer, else the first.</summary>
    public static UICamera FindCameraForLayer(int layer)
    {
        UICamera[] cameras = FindObjectsOfType<UICamera>();
        return cameras.FirstOrDefault(c => c.gameObject.layer == layer) ?? cameras.FirstOrDefault();
    }

    /// <summary>Finds the object under a screen position: without physics, nothing.</summary>
    public static bool Raycast(Vector3 inPos)
    {
        return false;
    }

    public static void Notify(GameObject go, string funcName, object obj)
    {
        if (go != null && go.activeInHierarchy)
            go.SendMessage(funcName, obj, SendMessageOptions.DontRequireReceiver);
    }

    /// <summary>Presses what the current touch is over, and clicks it when released over the same object.</summary>
    public void ProcessTouch(bool pressed, bool released)
    {
        MouseOrTouch touch = currentTouch;
        if (touch == null)
            return;
        if (pressed)
        {
            touch.pressed = touch.current;
            Notify(touch.pressed, "OnPress", true);
        }
        if (released && touch.pressed != null)
        {
            GameObject wasPressed = touch.pressed;
            touch.pressed = null;
            Notify(wasPressed, "OnPress", false);
            if (wasPressed == touch.current)
                Notify(wasPressed, "OnClick", null);
        }
    }
}

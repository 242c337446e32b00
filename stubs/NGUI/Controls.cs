// Stand-in for NGUI's controls (NGUI cannot run here): UIButton runs its onClick delegates on a
// click (the OnClick message) while enabled; UIToggle flips its value on a click and runs onChange;
// UISlider and UIScrollBar hold a value and run onChange when it changes; UIInput holds its text
// and shows it, or its default text, in its label; UIGrid and UIScrollView hold their state (nothing
// is laid out or scrolled here); UICenterOnChild centres at once, its scroll view's bar following.
using System.Collections.Generic;
using UnityEngine;

public class UIButton : MonoBehaviour
{
    /// <summary>The button whose onClick delegates are running.</summary>
    public static UIButton current;

    public List<EventDelegate> onClick = new List<EventDelegate>();

    public Color defaultColor = new Color(1, 1, 1, 1);

    public Color disabledColor = new Color(0.5f, 0.5f, 0.5f, 1);

    [SerializeField]
    bool clickable = true;

    /// <summary>Whether a click reaches onClick: the component is enabled and the button is not switched off.</summary>
    public bool isEnabled
    {
        get { return enabled && clickable; }
        set { clickable = value; }
    }

    protected virtual void OnClick()
    {
        if (current == null && isEnabled)
        {
            current = this;
            EventDelegate.Execute(onClick);
            current = null;
        }
    }

    protected virtual void OnPress(bool isPressed)
    {
    }
}

public class UIToggle : MonoBehaviour
{
    public bool startsActive;

    public List<EventDelegate> onChange = new List<EventDelegate>();

    bool state;

    protected void Awake()
    {
        state = startsActive;
    }

    public bool value
    {
        get { return state; }
        set
        {
            if (state == value)
                return;
            state = value;
            EventDelegate.Execute(onChange);
        }
    }

    protected void OnClick()
    {
        if (enabled)
            value = !value;
    }
}

public class UISlider : MonoBehaviour
{
    public List<EventDelegate> onChange = new List<EventDelegate>();

    [SerializeField]
    float current;

    /// <summary>From 0 to 1.</summary>
    public float value
    {
        get { return current; }
        set
        {
            float clamped = Mathf.Clamp01(value);
            if (current == clamped)
                return;
            current = clamped;
            EventDelegate.Execute(onChange);
        }
    }
}

public class UIScrollBar : UISlider
{
}

public class UIInput : MonoBehaviour
{
    public UILabel label;

    [SerializeField]
    string text = string.Empty;

    [SerializeField]
    string defaultLabelText = string.Empty;

    public string value
    {
        get { return text; }
        set
        {
            text = value ?? string.Empty;
            ShowInLabel();
        }
    }

    public string defaultText
    {
        get { return defaultLabelText; }
        set
        {
            defaultLabelText = value ?? string.Empty;
            ShowInLabel();
        }
    }

    void ShowInLabel()
    {
        if (label != null)
            label.text = string.IsNullOrEmpty(text) ? defaultLabelText : text;
    }
}

public class UIGrid : MonoBehaviour
{
    public bool animateSmoothly;

    public bool repositionNow;

    /// <summary>Lays the children out: their positions stay as they are, nothing is drawn here.</summary>
    public void Reposition()
    {
        repositionNow = false;
    }

    protected void Update()
    {
        if (repositionNow)
            Reposition();
    }
}

public class UIScrollView : MonoBehaviour
{
    /// <summary>Shows where the view is: 0 on the first of the centred children, 1 on the last.</summary>
    public UIScrollBar horizontalScrollBar;
}

public class UICenterOnChild : MonoBehaviour
{
    /// <summary>Called once a centring has finished.</summary>
    public EventDelegate.Callback onFinished;

    public GameObject centeredObject { get; private set; }

    /// <summary>Centres the view on the child at once (its scroll view's scroll bar follows) and reports it finished.</summary>
    public void CenterOn(Transform target)
    {
        centeredObject = target == null ? null : target.gameObject;
        UIScrollView view = null;
        for (Transform parent = transform; parent != null && view == null; parent = parent.parent)
            view = parent.GetComponent<UIScrollView>();
        if (target != null && view != null && view.horizontalScrollBar != null)
        {
            float first = float.MaxValue, last = float.MinValue;
            foreach (Transform child in transform)
            {
                first = Mathf.Min(first, child.position.x);
                last = Mathf.Max(last, child.position.x);
            }
            view.horizontalScrollBar.value = last > first ? (target.position.x - first) / (last - first) : 0f;
        }
        if (onFinished != null)
            onFinished();
    }
}

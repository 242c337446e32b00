// Stand-in for NGUI's helpers (NGUI cannot run here): NGUITools (children from prefabs, layers,
// finding a camera or a component up the hierarchy, the screen size), NGUIMath (the bounds of the
// widgets under a transform, from their sizes) and RealTime (time that ignores the time scale).
using System.Linq;
using UnityEngine;

public static class NGUITools
{
    public static Vector2 screenSize
    {
        get { return new Vector2(Screen.width, Screen.height); }
    }

    /// <summary>A new empty child, on the parent's layer.</summary>
    public static GameObject AddChild(GameObject parent)
    {
        GameObject child = new GameObject("GameObject");
        Attach(parent, child);
        return child;
    }

    /// <summary>A clone of the prefab as a child, at the parent's origin and on the parent's layer.</summary>
    public static GameObject AddChild(GameObject parent, GameObject prefab)
    {
        GameObject child = Object.Instantiate(prefab);
        Attach(parent, child);
        return child;
    }

    static void Attach(GameObject parent, GameObject child)
    {
        if (parent == null)
            return;
        Transform t = child.transform;
        t.SetParent(parent.transform, false);
        t.localPosition = Vector3.zero;
        t.localRotation = Quaternion.identity;
        t.localScale = Vector3.one;
        child.layer = parent.layer;
    }

    public static Camera FindCameraForLayer(int layer)
    {
        Camera[] cameras = Object.FindObjectsOfType<Camera>();
        return cameras.FirstOrDefault(c => c.gameObject.layer == layer) ?? Camera.main ?? cameras.FirstOrDefault();
    }

    /// <summary>The component on the object or the nearest of its parents that has one.</summary>
    public static T FindInParents<T>(GameObject go) where T : Component
    {
        return go == null ? null : FindInParents<T>(go.transform);
    }

    public static T FindInParents<T>(Transform trans) where T : Component
    {
        for (Transform t = trans; t != null; t = t.parent)
        {
            T found = t.GetComponent<T>();
            if (found != null)
                return found;
        }
        return null;
    }

    /// <summary>Tells the widgets their parent changed: nothing to recompute where nothing is drawn.</summary>
    public static void MarkParentAsChanged(GameObject go)
    {
    }

    public static void SetLayer(GameObject go, int layer)
    {
        foreach (Transform t in go.GetComponentsInChildren<Transform>(true))
            t.gameObject.layer = layer;
    }

    public static void SetChildLayer(Transform t, int layer)
    {
        foreach (Transform child in t)
        {
            child.gameObject.layer = layer;
            SetChildLayer(child, layer);
        }
    }
}

public static class NGUIMath
{
    /// <summary>The box around the active widgets under the transform (itself included), in its local space.</summary>
    public static Bounds CalculateRelativeWidgetBounds(Transform trans)
    {
        UIWidget[] widgets = trans.GetComponentsInChildren<UIWidget>();
        if (widgets.Length == 0)
            return new Bounds(Vector3.zero, Vector3.zero);
        Vector3 min = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue);
        Vector3 max = new Vector3(float.MinValue, float.MinValue, float.MinValue);
        foreach (UIWidget widget in widgets)
        {
            Vector3 half = new Vector3(widget.width * 0.5f, widget.height * 0.5f, 0);
            foreach (Vector3 corner in new[] { -half, half, new Vector3(-half.x, half.y, 0), new Vector3(half.x, -half.y, 0) })
            {
                Vector3 p = trans.InverseTransformPoint(widget.transform.TransformPoint(corner));
                min = new Vector3(Mathf.Min(min.x, p.x), Mathf.Min(min.y, p.y), Mathf.Min(min.z, p.z));
                max = new Vector3(Mathf.Max(max.x, p.x), Mathf.Max(max.y, p.y), Mathf.Max(max.z, p.z));
            }
        }
        return new Bounds((min + max) * 0.5f, max - min);
    }
}

public static class RealTime
{
    public static float time
    {
        get { return Time.realtimeSinceStartup; }
    }

    /// <summary>One frame of real time (frames are not scaled).</summary>
    public static float deltaTime
    {
        get { return Engine.FrameTime; }
    }
}

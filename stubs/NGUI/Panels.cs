// Stand-in for NGUI's panels and roots (NGUI cannot run here): UIPanel (alpha, clip region,
// clipping kind), UIDrawCall's clipping kinds, UIRoot (the roots of the interface, their height and
// the message broadcast to everything under them), SpringPanel (moves a panel to a position over
// time). Nothing is drawn or clipped.
using System;
using System.Collections.Generic;
using UnityEngine;

public class UIDrawCall
{
    public enum Clipping
    {
        None,
        SoftClip
    }
}

public class UIPanel : MonoBehaviour
{
    public float alpha = 1f;

    public Vector4 baseClipRegion;

    public UIDrawCall.Clipping clipping;

    public GameObject cachedGameObject
    {
        get { return gameObject; }
    }

    public Transform cachedTransform
    {
        get { return transform; }
    }

    /// <summary>Redraws the panel's widgets: nothing to do where nothing is drawn.</summary>
    public void Refresh()
    {
    }
}

public class UIRoot : MonoBehaviour
{
    public static List<UIRoot> list = new List<UIRoot>();

    public int manualHeight = 720;

    protected void OnEnable()
    {
        list.Add(this);
    }

    protected void OnDisable()
    {
        list.Remove(this);
    }

    /// <summary>How many of the root's units one screen pixel is, for a screen of that height.</summary>
    public float GetPixelSizeAdjustment(int height)
    {
        return height > 0 ? (float)manualHeight / height : 1f;
    }

    /// <summary>Sends the message to every active object under every root.</summary>
    public static void Broadcast(string funcName, object param)
    {
        foreach (UIRoot root in list.ToArray())
            if (root != null)
                foreach (Transform each in root.GetComponentsInChildren<Transform>())
                    each.gameObject.SendMessage(funcName, param, SendMessageOptions.DontRequireReceiver);
    }
}

public class SpringPanel : MonoBehaviour
{
    public Vector3 target;

    public float strength = 10f;

    /// <summary>Springs the object's local position to the target; strength is how fast (per second).</summary>
    public static SpringPanel Begin(GameObject go, Vector3 pos, float strength)
    {
        SpringPanel spring = go.GetComponent<SpringPanel>() ?? go.AddComponent<SpringPanel>();
        spring.target = pos;
        spring.strength = strength;
        spring.enabled = true;
        return spring;
    }

    protected void Update()
    {
        float step = 1f - (float)Math.Exp(-strength * Time.deltaTime);
        Vector3 position = Vector3.Lerp(transform.localPosition, target, step);
        if ((position - target).magnitude < 0.01f)
        {
            position = target;
            enabled = false;
        }
        transform.localPosition = position;
    }
}

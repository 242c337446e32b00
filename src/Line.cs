using System;
using System.Collections.Generic;
using UnityEngine;
using Vectrosity;

/// <summary>
/// Class represents drawable line in Vectrosity terms.
/// </summary>
public partial class Line : MonoBehaviour, IPoolable
{
    [SerializeField]
    protected float lineWidth = 25f;

    [SerializeField]
    protected int renderQueue = 3000;

    [SerializeField]
    protected LineFx lineFxPrefab;

    [SerializeField]
    protected Material lineMaterial;

    private LineFx lineFx;

    private VectorLine line;
    private List<Segment> lineSegments;
    private float progress;

    private TweenLineProgress tween;

    /// <summary>
    /// Gets or sets value represented how much path was passed.
    /// </summary>
    /// <value>From 0 to 1. Where 1 is full line.</value>
    public float Progress
    {
        get { return progress; }
        set
        {
            if (Math.Abs(progress - value) > float.Epsilon)
            {
                progress = value;
                // draw line with new progress
                Draw(progress);
            }
        }
    }

    /// <summary>
    /// Is this line isn't used now and can be reused?
    /// </summary>
    public bool FreeToUse { get; private set; }

    /// <summary>
    /// Gets or sets prefab that was instantiated to create this element.
    /// </summary>
    public GameObject Prefab { get; set; }

    /// <summary>
    /// Takes line element from pool and makes it visible.
    /// </summary>
    public void Use()
    {
        if (tween != null)
        {
            tween.ResetToBeginning();
        }

        if (line != null)
        {
            line.active = true;
        }

        if (lineFx != null)
        {
            lineFx.Show();
        }

        FreeToUse = false;
    }

    protected void Awake()
    {
        lineMaterial.renderQueue = renderQueue;
    }

    protected void OnDestroy()
    {
        if (line != null)
        {
            VectorLine.Destroy(ref line);
        }

        // VectorLine doesn't contains reference to lineFx so it should be destroyed manually.
        if (lineFx != null)
        {
            Destroy(lineFx.gameObject);
            lineFx = null;
        }
    }

    /// <summary>
    /// Recalculates line points according positions list and progress value and (re)draws it.
    /// </summary>
    public virtual void Draw(Vector3[] positions, float time)
    {
        Initialize(positions);
        tween =  TweenLineProgress.Begin(this, time, 1f);
        tween.method = UITweener.Method.EaseIn;
        tween.ignoreTimeScale = false;
    }

    /// <summary>
    /// Deactivates line and makes it free to re-use.
    /// </summary>
    public void Free()
    {
        if (tween != null)
        {
            tween.enabled = false;
        }

        Progress = 0f;

        if (line != null)
        {
            // set points to hide line
            line.Resize(new Vector3[2] {new Vector3(-20000, 0, 0), new Vector3(-20001f, 0, 0)});
            line.active = false;
        }

        if (lineFx != null)
        {
            lineFx.Hide();
        }

        FreeToUse = true;
    }

    private void Draw(float persent)
    {
        if (persent > 0f)
        {
            List<Vector3> linePoints = GetLinePoints(persent);
            if (linePoints.Count > 0)
            {
                RepositionEndElement(linePoints[linePoints.Count - 1]);
                if (line == null)
                {
                    line = new VectorLine("line", linePoints.ToArray(), lineMaterial, lineWidth, LineType.Continuous, Joins.Weld) { layer = 9 };
                }
                else
                {
                    line.Resize(linePoints.ToArray());
                    line.Draw3D();
                }
            }
        }
    }

    private List<Vector3> GetLinePoints(float persent)
    {
        List<Vector3> linePoints = new List<Vector3>();
        float sum = 0;
        foreach (var lineSegment in lineSegments)
        {
            sum += lineSegment.Weight;
            linePoints.Add(lineSegment.StartPoint);
            if (sum > persent)
            {
                float segmentPersent = sum - lineSegment.Weight;
                float curPersent = persent - segmentPersent;
                float lerpValue = curPersent / lineSegment.Weight;
                Vector3 lerpPoint = lineSegment.GetLerpPoint(lerpValue);
                linePoints.Add(lerpPoint);
                break;
            }
        }

        if (sum <= persent)
        {
            Vector3 point = lineSegments[lineSegments.Count - 1].EndPoint;
            linePoints.Add(point);
        }

        return linePoints;
    }

    private void Initialize(Vector3[] positions)
    {
        float sum = 0;
        lineSegments = new List<Segment>();
        for (int i = 0; i < positions.Length - 1; i++)
        {
            var segment = new Segment(positions[i], positions[i + 1]);
            sum += segment.Length;
            lineSegments.Add(segment);
        }
        foreach (var segment in lineSegments)
        {
            segment.Weight = segment.Length / sum;
        }
    }

    /// <summary>
    /// Moves LineFx object to the given end point of the line, creating it if needed.
    /// </summary>
    /// <param name="position">End point of the drawn line.</param>
    private void RepositionEndElement(Vector3 position)
    {
        if (lineFxPrefab != null)
        {
            if (lineFx == null)
            {
                GameObject elementGameObject = NGUITools.AddChild(gameObject, lineFxPrefab.gameObject);
                elementGameObject.layer = lineFxPrefab.gameObject.layer;
                lineFx = elementGameObject.GetComponent<LineFx>();
                lineFx.Show();
            }
            lineFx.CachedTransform.position = position;
        }
    }
}

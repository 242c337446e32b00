/*
 * Each frame, turns the child off when this object's world x position leaves the minX..maxX range
 * and back on when it returns. The Active setter touches the child only when the state changes.
 */
using UnityEngine;

/// <summary>
/// Enable and disable object if the other object exceeds / fits in scene.
/// </summary>
/// <remarks>
/// Warning: custom NGUI component, experimental/internal test component.
/// </remarks>
public class VisibleChecker : MonoBehaviour 
{
    public float maxX;
    public float minX;

    [SerializeField]
    protected GameObject child;

    private bool isActive;
    private Transform myTransform;

    public bool Active
    {
        get
        {
            return isActive;
        }
        set
        {
            if (isActive != value)
            {
                isActive = value;
                child.gameObject.SetActive(isActive);
            }
        }
    }

    private Transform Transform
    {
        get
        {
            if (myTransform == null)
            {
                myTransform = transform;
            }

            return myTransform;
        }
    }

    protected void Start()
    {
        // isActive starts false, so this forces the child on and syncs the flag. Otherwise a child
        // that begins active and out of range would never be turned off, because setting false
        // would look like no change.
        Active = true;
        UpdateVisibility();
    }

    protected void Update()
    {
        UpdateVisibility();
    }

    private void UpdateVisibility()
    {
        var position = Transform.position;

        if (position.x < minX || position.x > maxX)
        {
            Active = false;
        }
        else
        {
            Active = true;
        }
    }
}

/*
 * Base for pooled effects: Use activates the object, marks it busy and plays the show sound, Free
 * deactivates it and marks it free, and Hide frees it, then plays the hide sound.
 */
using UnityEngine;

public abstract class Effect : MonoBehaviour, IPoolable
{
    [SerializeField]
    protected string hideSound;
    [SerializeField]
    protected string showSound;

    private Transform myTransform;

    public abstract float Duration { get; }
    /// <summary>
    /// The transform is looked up once on first access and reused.
    /// </summary>
    protected Transform Transform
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

    /// <summary>
    /// false after Use, true after Free.
    /// </summary>
    public bool FreeToUse
    {
        get;
        protected set;
    }

    public GameObject Prefab
    {
        get;
        set;
    }

    public virtual void Use()
    {
        gameObject.SetActive(true);
        FreeToUse = false;
        AudioManager.PlaySound(showSound);
    }

    /// <summary>
    /// Marks the effect free when it is destroyed.
    /// </summary>
    protected virtual void OnDestroy()
    {
        Free();
    }

    public void Free()
    {
        gameObject.SetActive(false);
        FreeToUse = true;
    }

    public virtual void Hide()
    {
        Free();

        AudioManager.PlaySound(hideSound);
    }
    public virtual void Idle()
    {
        
    }
    public virtual void PlayDefault()
    {
        AudioManager.PlaySound(showSound);
    }
}

using UnityEngine;

/// <summary>
/// Base singleton class.
/// </summary>
public abstract class BaseSingleton : MonoBehaviour
{
    protected BaseSingleton() : base()
    {
    }

    protected virtual void Awake()
    {
        if (IsUnique())
        {
            StoreInstance();
            DontDestroyOnLoad(gameObject);
            UniqueAwake();

        }
        else
        {
            Destroy(gameObject);
        }
    }

    protected abstract BaseSingleton GetInstance();

    /// <summary>
    /// Returns indicator is this script unique or not.
    /// </summary>
    /// <returns>True if instance is unique, false otherwise.</returns>
    public bool IsUnique()
    {
        if (GetInstance() == null || GetInstance().Equals(this))
        {
            return true;
        }
        return false;
    }

    protected abstract void StoreInstance();

    protected virtual void UniqueAwake()
    {
    }
}

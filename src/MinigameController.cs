/*
 * Abstract base for the controller of a minigame scene. The most recent instance to run Awake
 * becomes the static Instance. Subclasses call OnHided with the coins won, which raises Hided.
 */
using System;
using UnityEngine;

public abstract class MinigameController : MonoBehaviour
{
    public abstract void StartMiniGameWithoutAds();
    public abstract void StartMiniGameWithAds();
    protected void Awake()
    {
        Instance = this;
    }

    public static MinigameController Instance { get; private set; }

    public event Action<long> Hided;

    protected void OnHided(long coins)
    {
        var handler = Hided;
        if (handler != null)
        {
            handler(coins);
        }
    }
}

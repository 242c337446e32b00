/*
 * Base for bonus items that fly across the screen with a particle trail. Despawn hides the body
 * and projector, disables the collider and stops the trail instead of returning to the pool.
 * Update waits until the item has once been inside the viewport. After that, as soon as the trail
 * renderer is no longer visible, ResetState restores the parts and returns the item to the pool.
 */
using UnityEngine;

public abstract class Bonus : Fruit
{
    public ParticleSystem Trail;
    public Vector3 ViewportOutScreen = new Vector3(0, -0.5f, 0f);
	
    private Camera cameraCached;
    private Renderer trailRenderer;
    /// <summary>
    /// Set once the item's position has been inside the viewport. Until then, an invisible trail
    /// does not trigger despawn, so an item launched from off-screen is not removed before it
    /// appears.
    /// </summary>
    public bool isVisible = false;
    private Collider colliderCached;

    public bool rendererIsVisible;
    protected override void Start()
    {
        base.Start();
        trailRenderer = Trail.GetComponent<Renderer>();
        colliderCached = GetComponent<Collider>();
        cameraCached = Camera.main;
    }

    protected override void Despawn()
    {
        FruitTransform.gameObject.SetActive(false);
        ProjectorTransform.gameObject.SetActive(false);
        colliderCached.enabled = false;
        Trail.Stop();
    }

    void OnSpawned()
    {
        Trail.Clear();
        Trail.Play();
    }

    void Update()
    {
        rendererIsVisible = this.trailRenderer.isVisible;
        if (!isVisible)
        {
            Vector3 viewportPoint = cameraCached.WorldToViewportPoint(transformCached.position);
            // The item counts as on screen only strictly inside the viewport, with x short of
            // 0.99.
            if (!isVisible && viewportPoint.x > 0f && viewportPoint.x < 0.99f && viewportPoint.y < 1f && viewportPoint.y > 0f)
            {
                isVisible = true;
            }
        }

        if (isVisible && !trailRenderer.isVisible)
        {
            ResetState();
        }
    }


    private void ResetState()
    {
        isVisible = false;
        colliderCached.enabled = true;
        FruitTransform.gameObject.SetActive(true);
        ProjectorTransform.gameObject.SetActive(true);
        // Parts are re-enabled before the pool despawn, so the next spawn starts whole and
        // cuttable.
        PathologicalGames.PoolManager.Pools[Const.FRUITS].Despawn(transformCached);
        // After the despawn, the transform is parked below the screen at viewport point (0, -0.5).
        transformCached.position = cameraCached.ViewportToWorldPoint(ViewportOutScreen);
    }
}

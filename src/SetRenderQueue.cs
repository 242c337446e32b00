/*
 * When play starts, sets the render queue of this object's renderer material. It either sets it on
 * a private copy of the shared material, which OnDestroy destroys again, or directly on the shared
 * material, which changes every renderer that uses it. The component runs in edit mode, but Start
 * and OnDestroy act only while playing.
 */
using UnityEngine;

[ExecuteInEditMode]
public class SetRenderQueue : MonoBehaviour
{
    [SerializeField]
    protected bool useSharedMaterial;

    private Material material;

    [SerializeField]
    protected int renderQueue = 3000;
    
    public Renderer GetRenderer()
    {
        Renderer result = null;
        ParticleSystem component = GetComponent<ParticleSystem>();
        if (component != null)
        {
            result = component.GetComponent<Renderer>();
        }
        if (result == null)
        {
            result = GetComponent<Renderer>();
        }
        return result;
    }

    public void Set(bool sharedMaterial)
    {
        Renderer renderer = GetRenderer();
        if (renderer != null)
        {
            if (!sharedMaterial)
            {
                // The copy leaves the shared asset untouched; it is kept in the field so OnDestroy
                // can destroy it, since Unity does not free materials created with new.
                material = new Material(renderer.sharedMaterial);
                material.renderQueue = renderQueue;
                renderer.material = material;
            }
            else
            {
                // This changes the material asset for every renderer that shares it.
                renderer.sharedMaterial.renderQueue = renderQueue;
            }
        }
    }

    protected void Start()
    {
        if (Application.isPlaying)
        {
            Set(useSharedMaterial);
        }
    }

    protected void OnDestroy()
    {
        if (Application.isPlaying && material != null)
        {
            Destroy(material);
        }
    }
}

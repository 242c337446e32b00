/*
 * Fires the nearest EffectSettings' collision handler with an empty CollisionInfo when the object
 * starts and again on every later re-enable.
 */
using UnityEngine;

public class OnStartSendCollision : MonoBehaviour {
    EffectSettings effectSettings;
    bool isInitialized;

    void GetEffectSettingsComponent(Transform tr)
    {
        Transform currentTransform = tr.parent;
        if (currentTransform != null)
        {
            effectSettings = currentTransform.GetComponentInChildren<EffectSettings>();
            if (effectSettings == null)
            {
                GetEffectSettingsComponent(currentTransform.transform);
            }
        }
    }

    void Start() {
        GetEffectSettingsComponent(transform);
        
        effectSettings.OnCollisionHandler(new CollisionInfo());
        isInitialized = true;
    }

    void OnEnable() {
        // OnEnable runs before Start on first activation, so isInitialized keeps it from calling
        // before effectSettings has been found.
        if (isInitialized) effectSettings.OnCollisionHandler(new CollisionInfo());    
    }
}

/*
 * Fills this object's label with the translation of key from the LocalizationManager on Awake, and
 * again each time the manager raises Localize. A translation can instead name a prefab, which is
 * loaded through ResourcesManager and placed as a sibling that takes this object's name, transform
 * and layer. A label that serves as a UIInput's label gets the translation as the input's default
 * text, not as its own text.
 */
using System;
using UnityEngine;

/// <summary>
/// Automatically put localized text from localization manager to label.
/// </summary>
/// <remarks>
/// Warning: custom NGUI component. May be similar to NGUI analog(UILocalize) with <b>mostly</b> same functionality.
/// </remarks>
public class UILocalizeLabel : MonoBehaviour
{
    public string key;
    public bool toUpper;

    private bool mStarted = false;
    private GameObject localizedGameObject;

    protected void Reset()
    {
        // Reset runs when the component is added or reset in the editor. It takes a default key
        // from the label's text, writing each line break as a backslash followed by n, or falls
        // back to the object name when there is no label.
        if (string.IsNullOrEmpty(key))
        {
            var label = gameObject.GetComponent<UILabel>();

            if (label != null)
            {
                key = label.text.Replace("\n", "\\n");
            }
            else
            {
                key = name;
            }
        }
    }

    /// <summary>
    /// Localize the widget on awake.
    /// </summary>

    protected void Awake()
    {
        // Subscribing before the first call means later language changes run Localize on this
        // label again.
        BaseGenericSingleton<LocalizationManager>.Instance.Localize += LocalizationManager_Localize;

        Localize();
    }

    /// <summary>
    /// Fix text of label from localization manager
    /// </summary>
    public void Localize()
    {
        var localizationManager = BaseGenericSingleton<LocalizationManager>.Instance;

        if (!string.IsNullOrEmpty(key))
        {
            var translation = localizationManager.GetTranslation(key);
            var localizedText = translation.Text;
            if (!string.IsNullOrEmpty(translation.Prefab))
            {
                // The prefab is created only once; later Localize calls with a prefab translation
                // change nothing.
                if (localizedGameObject == null)
                {
                    var localizedGameObjectPrefab = BaseGenericSingleton<ResourcesManager>.Instance.LoadLocalizePrefab(translation.Prefab);
                    if (localizedGameObjectPrefab != null)
                    {
                        localizedGameObject = Instantiate(localizedGameObjectPrefab) as GameObject;
                        if (localizedGameObject != null)
                        {
                            var oldTransform = transform;
                            var currenttransform = localizedGameObject.transform;
                            currenttransform.parent = oldTransform.parent;
                            currenttransform.localPosition = oldTransform.localPosition;
                            currenttransform.localRotation = oldTransform.localRotation;
                            currenttransform.localScale = oldTransform.localScale;
                            localizedGameObject.layer = gameObject.layer;
                            var currentGameObjectName = name;
                            // The new instance gets the original name and this object gets a
                            // trailing underscore; for example, Title becomes Title_.
                            name = currentGameObjectName + "_";
                            localizedGameObject.name = currentGameObjectName;
                        }
                    }
                }
            }
            else
            {
                if (toUpper)
                {
                    localizedText = localizedText.ToUpper();
                }

                var label = GetComponent<UILabel>();

                if (label != null)
                {
                    var input = NGUITools.FindInParents<UIInput>(label.gameObject);

                    // Writing defaultText puts the translation in the input's default text instead
                    // of replacing the value it holds.
                    if (input != null && input.label == label)
                    {
                        input.defaultText = localizedText;
                    }
                    else
                    {
                        label.text = localizedText;
                    }
                }
            }
        }
        else
        {
            // A missing key is raised as an exception, including when Localize runs from Awake.
            throw new Exception("Key is null or empty");
        }
    }

    private void LocalizationManager_Localize(object sender, LocalizationManager.LocalizationArgs e)
    {
        Localize();
    }
}

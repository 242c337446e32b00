/*
 * On Start, fills the attached UILabel with the configured dialog application name, upper-cased if
 * toUpper is set, placed into the template string as format argument {0}.
 */
using System;
using UnityEngine;

[RequireComponent(typeof(UILabel))]
public class ApplicationNameLabel : MonoBehaviour
{
    [SerializeField, LongString]
    protected string template;

    [SerializeField]
    protected bool toUpper;

    protected void Start()
    {
        UILabel component = GetComponent<UILabel>();
        string text = Configuration.Instance.applicationNameForDialogs;
        if (toUpper)
        {
            text = text.ToUpper();
        }
        component.text = string.Format(template, text);
    }
}

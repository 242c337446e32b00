using UnityEngine;

/// <summary>
/// Marks a string field that holds a long text, such as a template.
/// </summary>
public class LongStringAttribute : PropertyAttribute
{
}

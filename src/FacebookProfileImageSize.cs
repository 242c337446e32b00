/*
 * The member names are lowercase, so ToString yields words such as large or square.
 */
using UnityEngine;

/// <summary>
/// File size options for facebook profile pictures.
/// </summary>
public enum FacebookProfileImageSize
{
    large,
    normal,
    small,
    square
}

// Stand-in for iOS Native's settings asset (IOSNativeSettings): the in-app product ids, in order.
using System.Collections.Generic;
using UnityEngine;

public class IOSNativeSettings : ScriptableObject
{
    public List<string> InAppProducts = new List<string>();
}

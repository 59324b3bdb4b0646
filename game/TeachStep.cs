using System;
using UnityEngine;

/// <summary>
/// One tutorial step: the object to lift above the tutorial overlay and where it came from.
/// </summary>
[Serializable]
public class TeachStep
{
    public TeachEnum teachEnum;
    public Transform TeachTF;
    public bool setSortingOrder;
    [NonSerialized]
    public Transform OriginalParentTF;
    [NonSerialized]
    public Transform OriginalTopTF;
    [NonSerialized]
    public int oriSortingOrder;
}

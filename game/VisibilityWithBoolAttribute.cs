using System;
using UnityEngine;

/// <summary>
/// Inspector hint: the field is drawn only while the named bool field equals showWhen. It has no
/// effect at run time.
/// </summary>
[AttributeUsage(AttributeTargets.Field)]
public class VisibilityWithBoolAttribute : PropertyAttribute
{
    public readonly string boolFieldName;
    public readonly bool showWhen;

    public VisibilityWithBoolAttribute(string boolFieldName, bool showWhen)
    {
        this.boolFieldName = boolFieldName;
        this.showWhen = showWhen;
    }
}

using System;
using UnityEngine;

/// <summary>
/// A finger hint: the arguments DataManager.ShowFinger hands to PanelTip.Init.
/// </summary>
[Serializable]
public class TipInfo
{
    public bool isShowLight;
    public Transform lightPos;
    public bool isShowTip;
    public string tip;
    public Vector3 tipPos;
    public bool isHideAuto;
    public float hideTime;
}

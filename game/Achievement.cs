/*
 * Serializable data for one achievement; PanelAchieve turns each entry into one display cell.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

[Serializable]
public class Achievement
{
    public bool isAchieve;
    public bool isBar; //是否是进度条成就，false就是计数成就
    [NonSerialized]
    public int achieveNum;
    public int goalNum;
    public string name;
    public string content;
    public ItemType itemType;
    public int rewardNum;
}

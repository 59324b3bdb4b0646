using System;
using UnityEngine;

/// <summary>
/// Amounts of one month-gift award: on the day of purchase and on each later day.
/// </summary>
[Serializable]
public class AwardNum
{
    public int firstDayNum;
    public int otherDayNum;
}

/// <summary>
/// Channel and month-gift settings set in the inspector (Resources/UI/InitSet.json): the month
/// gift's title, prices and daily awards, and the three China Unicom (CU) price tiers.
/// </summary>
public class InitSet : MonoBehaviour
{
    private static InitSet _instance;
    public static InitSet instance
    {
        get
        {
            if (_instance == null)
            {
                Instantiate(Resources.Load("UI/InitSet"));
            }
            return _instance;
        }
    }

    public string title;
    public float money;
    public float yuanjia;
    public float xianjia;
    public AwardNum coin;
    public AwardNum diamond;
    public AwardNum strength;
    // Editor-only stand-in for LChannelID.IsCU.
    public bool isCUChannel;
    public AwardNum[] diamondsForCU;
    public AwardNum[] coinsForCU;
    public AwardNum[] strengthsForCU;

    void Awake()
    {
        _instance = this;
        DontDestroyOnLoad(gameObject);
    }
}

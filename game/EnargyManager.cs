using System;
using UnityEngine;

/// <summary>
/// 体力: the energy a level start or a sweep spends. Below MAX_NUM one point comes back every
/// recoverSeconds, counted from the saved time of the last refill, so the clock runs on while the
/// game is closed. Purchases and gifts may take it above the cap. Count and clock are kept in
/// PlayerPrefs.
/// </summary>
public class EnargyManager : DDOLSingleton<EnargyManager>
{
    public static EnargyManager self
    {
        get { return mInstance; }
    }

    const string CountKey = "EnargyManager_Count";
    const string TimeKey = "EnargyManager_LastTime";

    public int MAX_NUM = 20;
    public int recoverSeconds = 300;

    private int curEnargy;
    // When the point being refilled started counting (UTC ticks).
    private long lastTime;

    public int CurEnargy
    {
        get
        {
            Recover();
            return curEnargy;
        }
        set
        {
            Recover();
            if (curEnargy >= MAX_NUM && value < MAX_NUM)
            {
                lastTime = DateTime.UtcNow.Ticks;
            }
            curEnargy = Math.Max(0, value);
            Save();
        }
    }

    void Awake()
    {
        curEnargy = PlayerPrefs.GetInt(CountKey, MAX_NUM);
        long.TryParse(PlayerPrefs.GetString(TimeKey, ""), out lastTime);
        if (lastTime <= 0)
        {
            lastTime = DateTime.UtcNow.Ticks;
        }
        Recover();
    }

    /// <summary>
    /// Adds delta (negative spends). Returns false, changing nothing, when there is not enough.
    /// </summary>
    public bool updateEnargy(int delta)
    {
        if (CurEnargy + delta < 0)
        {
            return false;
        }
        CurEnargy += delta;
        return true;
    }

    public void AddEnargy(int amount)
    {
        CurEnargy += amount;
    }

    /// <summary>
    /// Countdown "mm:ss" to the next point; "00:00" when full.
    /// </summary>
    public string getSubTime()
    {
        Recover();
        if (curEnargy >= MAX_NUM)
        {
            return "00:00";
        }
        long left = Math.Max(0L, recoverSeconds - (DateTime.UtcNow.Ticks - lastTime) / TimeSpan.TicksPerSecond);
        return string.Format("{0:D2}:{1:D2}", left / 60, left % 60);
    }

    void Recover()
    {
        if (curEnargy >= MAX_NUM)
        {
            return;
        }
        long step = recoverSeconds * TimeSpan.TicksPerSecond;
        long now = DateTime.UtcNow.Ticks;
        int n = (int)Math.Min(MAX_NUM, Math.Max(0L, (now - lastTime) / step));
        if (n <= 0)
        {
            return;
        }
        curEnargy = Math.Min(MAX_NUM, curEnargy + n);
        lastTime = curEnargy >= MAX_NUM ? now : lastTime + n * step;
        Save();
    }

    void Save()
    {
        PlayerPrefs.SetInt(CountKey, curEnargy);
        PlayerPrefs.SetString(TimeKey, lastTime.ToString());
        PlayerPrefs.Save();
    }
}

using UnityEngine;

/// <summary>
/// Pauses and resumes game time for popups.
/// </summary>
public static class TimeScale
{
    public static void SetPause(bool pause)
    {
        Time.timeScale = pause ? 0 : 1;
    }
}

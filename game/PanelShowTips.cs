using UnityEngine;

/// <summary>
/// Short toast messages; the last text stays readable in lastTips.
/// </summary>
public class PanelShowTips
{
    public string lastTips = string.Empty;

    public void ShowWordTips(string text)
    {
        lastTips = text;
        Debug.Log("[Tips] " + text);
    }
}

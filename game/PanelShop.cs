using UnityEngine;

/// <summary>
/// Shop with a coin tab (0) and a diamond tab (1). Opened from a top-up popup during play, it keeps
/// the game paused until it closes.
/// </summary>
public class PanelShop : MonoBehaviour
{
    public GameObject[] pages;
    private bool isPause = false;

    void OnEnable()
    {
        Singleton<UIManager>.mInstance.PanelAction.Add(delegate { OnClickBack(); });
    }

    void OnDisable()
    {
        if (Singleton<UIManager>.mInstance.PanelAction.Count >= 1)
        {
            Singleton<UIManager>.mInstance.PanelAction.RemoveAt(Singleton<UIManager>.mInstance.PanelAction.Count - 1);
        }
    }

    public void OnClickMenu(int tab)
    {
        for (int i = 0; i < pages.Length; i++)
        {
            pages[i].SetActive(i == tab);
        }
    }

    /// <summary>
    /// true pauses game time while the shop is open; closing resumes it.
    /// </summary>
    public void SetTime(bool pause)
    {
        isPause = pause;
        TimeScale.SetPause(pause);
    }

    public void OnClickBack()
    {
        SoundManager.self.SetEffectAC(SoundManager.self.exit);
        if (isPause)
        {
            TimeScale.SetPause(false);
        }
        Singleton<UIManager>.mInstance.CloseUI(EnumUIType.PanelShop);
    }
}

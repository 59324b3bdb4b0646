using UnityEngine;

/// <summary>
/// Planet select: a planet holds five chapters and is open once the chapter before it is passed.
/// Picking one sets DataManager.selectPlanetI and opens its chapter goal screen.
/// </summary>
public class PanelSelectChapter : MonoBehaviour
{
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

    public void OnClickPlanet(int planet)
    {
        if (planet * 5 > DataManager.Instance.savePassChapterI + 1)
        {
            DataManager.Instance.panelShowTips.ShowWordTips("请先通关前面的关卡");
            return;
        }
        SoundManager.self.SetEffectAC(SoundManager.self.N_Start);
        DataManager.Instance.selectPlanetI = planet;
        DataManager.Instance.curSelectPlane = planet;
        Singleton<UIManager>.mInstance.OpenUI(EnumUIType.PanelChapterGoal);
    }

    public void OnClickBossChallenge()
    {
        Singleton<UIManager>.mInstance.OpenUI(EnumUIType.PanelBossChallenge);
        Singleton<UIManager>.mInstance.CloseUI(EnumUIType.PanelSelectChapter);
    }

    public void OnClickBack()
    {
        SoundManager.self.SetEffectAC(SoundManager.self.exit);
        Singleton<UIManager>.mInstance.CloseUI(EnumUIType.PanelSelectChapter);
        Singleton<UIManager>.mInstance.OpenUI(EnumUIType.PanelSelectPet);
    }
}

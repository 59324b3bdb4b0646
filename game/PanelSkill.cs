using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Skill screen of the current hero: skill i is unlocked once the hero's stage is above i.
/// </summary>
public class PanelSkill : MonoBehaviour
{
    public Text textName;
    public GameObject[] objLock;

    void OnEnable()
    {
        Singleton<UIManager>.mInstance.PanelAction.Add(delegate { OnClickBack(); });
        UpdateShow();
    }

    void OnDisable()
    {
        if (Singleton<UIManager>.mInstance.PanelAction.Count >= 1)
        {
            Singleton<UIManager>.mInstance.PanelAction.RemoveAt(Singleton<UIManager>.mInstance.PanelAction.Count - 1);
        }
    }

    public void UpdateShow()
    {
        int hero = DataManager.Instance.curPlayerI;
        int level = DataManager.Instance._savePlayers[hero].level;
        int stage = DataManager.Instance._savePlayers[hero].stageI;
        textName.text = ConfigData.Instance().roleConfigData[hero][level].name;
        for (int i = 0; i < objLock.Length; i++)
        {
            objLock[i].SetActive(stage <= i);
        }
    }

    /// <summary>
    /// Back to the page the skill screen was opened from (SelectManager.nowPage 2 is the pet page).
    /// </summary>
    public void OnClickBack()
    {
        SoundManager.self.SetEffectAC(SoundManager.self.exit);
        Singleton<UIManager>.mInstance.CloseUI(EnumUIType.PanelSkill);
        Singleton<UIManager>.mInstance.OpenUI(SelectManager.self.nowPage == 2 ? EnumUIType.PanelSelectPet : EnumUIType.PanelSelectAoteman);
    }
}

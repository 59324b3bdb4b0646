/*
 * Opening the panel pushes a back-key handler onto UIManager.PanelAction and starts on the current
 * hero's saved weaponI; slot clicks change only the shown index, and UpdateDisplay redraws the
 * highlight, lock and level for it. OnDisable pops the last handler, and back reopens the hero
 * select screen.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Weapon screen of the current hero: one highlighted slot, its lock state and level.
/// </summary>
public class PanelWeapon : MonoBehaviour
{
    public GameObject[] objSelect;
    public GameObject objLock;
    public Text textLevel;
    private int curWeaponI;

    void OnEnable()
    {
        Singleton<UIManager>.mInstance.PanelAction.Add(delegate { OnClickBack(); });
        curWeaponI = DataManager.Instance._savePlayers[DataManager.Instance.curPlayerI].weaponI;
        UpdateDisplay();
    }

    void OnDisable()
    {
        if (Singleton<UIManager>.mInstance.PanelAction.Count >= 1)
        {
            Singleton<UIManager>.mInstance.PanelAction.RemoveAt(Singleton<UIManager>.mInstance.PanelAction.Count - 1);
        }
    }

    public void OnClickChangeWeapon(int weaponIndex)
    {
        // Only this panel's view changes here; the hero's saved weaponI stays as it was.
        curWeaponI = weaponIndex;
        UpdateDisplay();
    }

    public void UpdateDisplay()
    {
        var weapons = DataManager.Instance._savePlayers[DataManager.Instance.curPlayerI].saveWeapons;
        for (int i = 0; i < objSelect.Length; i++)
        {
            objSelect[i].SetActive(i == curWeaponI);
        }
        // curWeaponI indexes both objSelect and saveWeapons, so it must be in range of each; the
        // lock shows when the hero does not own that weapon.
        objLock.SetActive(!weapons[curWeaponI].isHave);
        textLevel.text = string.Format("等级:{0}", weapons[curWeaponI].weaponLevel);
    }

    public void OnClickBack()
    {
        SoundManager.self.SetEffectAC(SoundManager.self.exit);
        Singleton<UIManager>.mInstance.CloseUI(EnumUIType.PanelWeapon);
        Singleton<UIManager>.mInstance.OpenUI(EnumUIType.PanelSelectAoteman);
    }
}

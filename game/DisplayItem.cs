using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Portrait and name of what PanelGetNew announces: kind 1 a hero, 2 a pet, 4 an artifact.
/// </summary>
public class DisplayItem : MonoBehaviour
{
    public Image imgIcon;
    public Text textName;
    public Sprite[] spHero;
    public Sprite[] spPet;
    public Sprite[] spHoly;

    /// <summary>
    /// Shows the current hero (kind 1) or the current pet (kind 2).
    /// </summary>
    public void Init(int kind)
    {
        Init(kind, kind == 2 ? DataManager.Instance.curPetI : DataManager.Instance.curPlayerI);
    }

    public void Init(int kind, int index)
    {
        DataManager dm = DataManager.Instance;
        Sprite[] sprites = kind == 1 ? spHero : (kind == 2 ? spPet : spHoly);
        if (index < sprites.Length)
        {
            imgIcon.sprite = sprites[index];
        }
        if (kind == 1)
        {
            textName.text = ConfigData.Instance().roleConfigData[index][dm._savePlayers[index].level].name;
        }
        else if (kind == 2)
        {
            textName.text = ConfigData.Instance().petConfigData[index][dm._savePets[index].petLevel].name;
        }
        else
        {
            textName.text = ConfigData.Instance().hallowConfigData[index][dm._saveHallows[index].hallowLevel].name;
        }
    }
}

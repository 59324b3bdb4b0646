/*
 * Tells the player they lack fragments, and SetContent words the offer by whether crystals are
 * also short: a money price for crystals, or a crystal cost for the upgrade. Both buttons only
 * close the panel.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class PanelLackFragment : MonoBehaviour
{

    public Button btnRefuse;
    public Button btnAccept;

    public Text textContent;
    public Text textHave;

    int crystalNum;
    bool isLackCrystal;
    // Use this for initialization
    void Start()
    {
        textHave.text = string.Format("当前拥有{0}奥特水晶", Payment.Instance.GetItem(ItemIdEnum.AoTeShuiJing).Count);
    }

    public void OnClickRefuse() 
    {
        UIManager.mInstance.CloseUI(EnumUIType.PanelLackFragment);
    }
    public void OnClickAccept() 
    {
        UIManager.mInstance.CloseUI(EnumUIType.PanelLackFragment);
    }
    /// <summary>
    /// money appears only when isLackCrystal is true; crystalNum is the amount bought in that case
    /// and the amount spent otherwise.
    /// </summary>
    public void SetContent(int crystalNum, bool isLackCrystal,int money) 
    {
        this.crystalNum = crystalNum;
        this.isLackCrystal = isLackCrystal;
        if (isLackCrystal)
        {
            textContent.text = string.Format("您当前碎片不足，且奥特水晶不足，是否花费{0}元购买{1}奥特水晶？", money, crystalNum);
        }
        else
        {
            textContent.text = string.Format("您当前碎片不足，是否花费{0}奥特水晶，进行升级？", crystalNum);
            textHave.text = string.Format("");
        }
    }
}

using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Top bar over the main screens: the current screen's label (set by Version when a screen opens)
/// and the player's coins, diamonds and energy.
/// </summary>
public class TopCompent : MonoBehaviour
{
    [System.NonSerialized]
    public string nowType = "";
    public Text textType;
    public Text textCoin;
    public Text textDiamond;
    public Text textEnergy;

    void Update()
    {
        textType.text = nowType;
        textCoin.text = Payment.Instance.GetItem(ItemIdEnum.JinBi).Count.ToString();
        textDiamond.text = Payment.Instance.GetItem(ItemIdEnum.ZuanShi).Count.ToString();
        textEnergy.text = string.Format("{0}/{1}", EnargyManager.self.CurEnargy, EnargyManager.self.MAX_NUM);
    }
}

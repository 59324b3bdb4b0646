using UnityEngine;

/// <summary>
/// Little-charge popup: offers the one-percent gift (PanelGift page 10) or closes.
/// </summary>
public class PanelXiaoTanChuang : MonoBehaviour
{
    public void OnClickSure()
    {
        Singleton<UIManager>.mInstance.CloseUI(EnumUIType.PanelXiaoTanChuang);
        Singleton<UIManager>.mInstance.OpenUI(EnumUIType.PanelGift).GetComponent<PanelGift>().Init(10);
    }

    public void OnClickClose()
    {
        Singleton<UIManager>.mInstance.CloseUI(EnumUIType.PanelXiaoTanChuang);
    }
}

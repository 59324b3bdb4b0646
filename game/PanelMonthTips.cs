/*
 * Offers the original-price purchase after a monthly gift purchase fails. Init closes two other
 * pop-ups, stores the MonthGiftCallOriChargeParam and writes the offer text. Buy and Back both
 * close this panel and then report true or false to that parameter through OnPlayerCallback. While
 * enabled, the panel keeps a close action on UIManager.PanelAction that behaves like Back.
 */
using ZallaTix;
using UnityEngine;
using UnityEngine.UI;
public class PanelMonthTips : MonoBehaviour
{

    public Button btnBack;
    public Button btnBuy;
    MonthGiftCallOriChargeParam callOri;

    public Text DscText;

    void Start()
    {
        EventTriggerListener.Get(btnBack.gameObject).SetEventHandle(EnumTouchEventType.OnClick, OnButtonClick);
        EventTriggerListener.Get(btnBuy.gameObject).SetEventHandle(EnumTouchEventType.OnClick, OnButtonClick);
    }
	// Use this for initialization
	void OnEnable () {
        // The pushed action calls BtnBack, so closing through PanelAction also reports false to
        // the callback.
        Singleton<UIManager>.mInstance.PanelAction.Add(() =>
        {
            BtnBack();
        });
        
	}
    /// <summary>
    /// 禁止面板
    /// </summary>
    private void OnDisable()
    {
        // Pops the last close action; this is the one pushed above only if no other panel pushed
        // after it.
        if (Singleton<UIManager>.mInstance.PanelAction.Count >= 1)
        {
            Singleton<UIManager>.mInstance.PanelAction.RemoveAt(Singleton<UIManager>.mInstance.PanelAction.Count - 1);
        }
    }

    #region 按钮方法
    private void OnButtonClick(GameObject go, object _args, params object[] _params)
	{
		if (go == btnBack.gameObject)
			BtnBack ();
		else if (go == btnBuy.gameObject)
			BtnBuy ();
	}

    public void BtnBuy()
    {
        // The panel is closed before the callback, so whatever the callback opens is not closed
        // here. If Init was never called, no callback is made.
        Singleton<UIManager>.mInstance.CloseUI(EnumUIType.PanelMonthTips);
        if(callOri != null)
        {
            callOri.OnPlayerCallback(true);
        }
    }

    public void BtnBack()
    {
        SoundManager.self.SetEffectAC(SoundManager.self.exit);
        Singleton<UIManager>.mInstance.CloseUI(EnumUIType.PanelMonthTips);
        if(callOri != null)
        {
            callOri.OnPlayerCallback(false);
        }
    }
    
    #endregion

    /// <summary>
    /// callOri must be non-null, because the text below reads its monthCInfo and oriCInfo.
    /// </summary>
    public void Init(MonthGiftCallOriChargeParam callOri)
    {
        //关闭其他的面板
        if(Singleton<UIManager>.mInstance.GetUIObject(EnumUIType.PanelNewSecondGiftPanel) != null &&Singleton<UIManager>.mInstance.GetUIObject(EnumUIType.PanelNewSecondGiftPanel).GetComponent<PanelNewSecondGiftPanel>() != null)
        {
            // Each panel is closed only if UIManager has its object and that object carries the
            // expected component.
            Singleton<UIManager>.mInstance.GetUIObject(EnumUIType.PanelNewSecondGiftPanel).GetComponent<PanelNewSecondGiftPanel>().ClosePanel();
        }
        if (Singleton<UIManager>.mInstance.GetUIObject(EnumUIType.PanelTanChu) != null && Singleton<UIManager>.mInstance.GetUIObject(EnumUIType.PanelTanChu).GetComponent<PanelTanChu>() != null)       
        {
            Singleton<UIManager>.mInstance.GetUIObject(EnumUIType.PanelTanChu).GetComponent<PanelTanChu>().ClosePanel();
        }
        
        this.callOri = callOri;

        
        // Slots: {0} is the monthly item's desc, {1} is the original item's money, {2} is its
        // desc.
        DscText.text = string.Format("购买{0}失败，是否花费\n{1}元购买{2}，获得更好的游戏体验？",this.callOri.monthCInfo.desc,this.callOri.oriCInfo.money,this.callOri.oriCInfo.desc);
    }

    
}

/*
 * Shows a gift purchase prompt in one of two modes. Init with a charge id and callback picks a
 * title by id and hides the month text and the description button. Init with a
 * MonthGiftCallbackParam shows title 5, a month text built from InitSet and the param, and the
 * description button. Each Init clears the other mode's handler, so buy and cancel report only to
 * the handler the last Init set. Cancel closes the panel before reporting false, while buy reports
 * true and leaves the panel open.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class PanelNewSecondGiftPanel : MonoBehaviour
{
    public GameObject[] titleIma;

    public Button btnBuy;
    public Button btnCancel;
    public GameObject btnDsc;

    public Text monthText;

    private Action<bool> Callback;
    /// <summary>
    /// Set only by the month-mode Init; it receives OnPlayerCallback results and supplies the title
    /// for the description panel.
    /// </summary>
    private MonthGiftCallbackParam giftParam;
    // Use this for initialization
    void Start()
    {
        EventTriggerListener.Get(btnBuy.gameObject).SetEventHandle(EnumTouchEventType.OnClick, OnButtonClick);
        EventTriggerListener.Get(btnCancel.gameObject).SetEventHandle(EnumTouchEventType.OnClick, OnButtonClick);
        EventTriggerListener.Get(btnDsc.gameObject).SetEventHandle(EnumTouchEventType.OnClick, OnButtonClick);
    }

    public void Init(int ChargeId, Action<bool> callback)
    {
        Callback = callback;
        giftParam = null;
        for (int i = 0; i < titleIma.Length; i++)
        {
            titleIma[i].SetActive(false);
        }
        // GetIndex yields 0 to 4 for mapped ids and -1 otherwise; -1 cannot index titleIma.
        titleIma[GetIndex(ChargeId)].SetActive(true);

        btnDsc.gameObject.SetActive(false);
        monthText.gameObject.SetActive(false);
    }

    public void Init(MonthGiftCallbackParam param)
    {
        Callback = null;
        giftParam = param;
        for (int i = 0; i < titleIma.Length; i++)
        {
            titleIma[i].SetActive(false);
        }
        // Index 5 is kept for month mode; the charge id mapping only reaches 4.
        titleIma[5].SetActive(true);

        monthText.gameObject.SetActive(true);

        btnDsc.gameObject.SetActive(true);

        // The text is filled from InitSet's title and money and from the param's title.
        monthText.text = string.Format("购买{0}即可获赠{1}，\n费用{2}元每月，每天可领取大量道具奖励，点击确认立即购买", InitSet.instance.title, param.title, InitSet.instance.money);
    }

    void OnButtonClick(GameObject go, System.Object _args, params object[] _params)
    {
        if (go == btnBuy.gameObject)
        {
            OnClickBuy();
        }
        else if (go == btnCancel.gameObject)
        {
            OnClickBack();
        }
        else if (go == btnDsc.gameObject)
        {
            Singleton<UIManager>.mInstance.OpenUI(EnumUIType.PackageDsc);
            // The description button is visible only in month mode, where giftParam is set.
            Singleton<UIManager>.mInstance.GetUIObject(EnumUIType.PackageDsc).GetComponent<PackageDsc>().Init(giftParam.title);
        }
    }

    void OnClickBuy()
    {
        Logment.Instance.SetPageLog(false, "金币钻石一键满级礼包", "购买按钮", Singleton<UIManager>.mInstance.beforePanelName);
        //回调
        if (Callback != null)
        {
            Callback(true);
        }

        if (giftParam != null)
        {
            giftParam.OnPlayerCallback(true);
        }
    }

    void OnClickBack()
    {
        // Closing first means the panel is already shut when the handlers receive false.
        ClosePanel();

        if (giftParam != null)
        {
            giftParam.OnPlayerCallback(false);
        }

        if (Callback != null)
        {
            Callback(false);
        }

        Logment.Instance.SetPageLog(false, "金币钻石一键满级礼包", "返回按钮", Singleton<UIManager>.mInstance.beforePanelName);
        SoundManager.self.SetEffectAC(SoundManager.self.exit);
    }

    public void ClosePanel()
    {
        Singleton<UIManager>.mInstance.CloseUI(EnumUIType.PanelNewSecondGiftPanel);
    }

    void OnEnable()
    {
        Singleton<UIManager>.mInstance.PanelAction.Add(() =>
        {
            OnClickBack();
        });
    }

    void OnDisable()
    {
        if (Singleton<UIManager>.mInstance.PanelAction.Count >= 1)
        {
            Singleton<UIManager>.mInstance.PanelAction.RemoveAt(Singleton<UIManager>.mInstance.PanelAction.Count - 1);
        }
    }

    /// <summary>
    /// Maps charge ids 1 to 4 to indices 0 to 3, and 9 to index 4; unmapped ids return -1.
    /// </summary>
    private int GetIndex(int chargeId)
    {
        int index = -1;
        switch (chargeId)
        {
            case 1:
                {
                    index = 0;
                }
                break;
            case 2:
                {
                    index = 1;
                }
                break;
            case 3:
                {
                    index = 2;
                }
                break;
            case 4:
                {
                    index = 3;
                }
                break;
            case 9:
                {
                    index = 4;
                }
                break;
        }
        return index;
    }
}

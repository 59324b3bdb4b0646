/*
 * Shows a purchase prompt for a single role. Init maps a charge id to a page index, shows the
 * matching title and role images, sets the price text and stores a callback. Buy reports true to
 * the callback without closing the panel. Cancel, or the UIManager back action pushed on enable,
 * reports false and then closes the panel. Both buttons share one click handler, registered in
 * Start.
 */
using System;
using UnityEngine;
using UnityEngine.UI;


public class PanelNewRoleBuyPanel : MonoBehaviour
{
    public GameObject[] titleImages;
    public GameObject[] roleImages;

    public Text textDescription;

    public Button btnBuy;
    public Button btnCancel;

    /// <summary>
    /// Set by Init and called with true for buy and false for cancel; it may be null.
    /// </summary>
    private Action<bool> Callback;
    int pageKind;
    // Use this for initialization
    void Start()
    {
        // Both buttons feed one handler, which tells them apart by the sender's GameObject.
        EventTriggerListener.Get(btnBuy.gameObject).SetEventHandle(EnumTouchEventType.OnClick, OnButtonClick);
        EventTriggerListener.Get(btnCancel.gameObject).SetEventHandle(EnumTouchEventType.OnClick, OnButtonClick);
    }

    public void Init(int ChargeId, Action<bool> callback)
    {
        // ChargeId must be one that GetIndex maps; any other id gives -1, which cannot index the
        // image arrays.
        pageKind = GetIndex(ChargeId);

        Callback = callback;
        // All images are hidden before the chosen one is shown, so re-running Init leaves a single
        // title and role visible.
        for (int i = 0; i < titleImages.Length; i++)
        {
            titleImages[i].SetActive(false);
        }
        titleImages[pageKind].SetActive(true);

        for (int i = 0; i < roleImages.Length; i++)
        {
            roleImages[i].SetActive(false);
        }
        roleImages[pageKind].SetActive(true);

        // Page index picks the price text; for example, ChargeId 12 maps to index 0 and the first
        // description.
        switch (pageKind)
        {
            case 0:
                {
                    textDescription.text = "花费十元购买艾克斯·超越";
                }
                break;
            case 1:
                {
                    textDescription.text = "花费十四元购买欧布·闪电";
                }
                break;
            case 2:
                {
                    textDescription.text = "花费十六元购买迪迦·闪耀";
                }
                break;
            case 3:
                {
                    textDescription.text = "花费八元购买圣兽谢帕顿";
                }
                break;
            case 4:
                {
                    textDescription.text = "花费十二元购买海帕杰顿";
                }
                break;
            case 5:
                {
                    textDescription.text = "花费二十元购买赛罗";
                }
                break;
        }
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
    }

    void OnClickBuy()
    {
        //回调
        if (Callback != null)
        {
            Callback(true);
        }

        Logment.Instance.SetPageLog(false, "单个角色礼包", "购买按钮", Singleton<UIManager>.mInstance.beforePanelName);
        SoundManager.self.SetEffectAC(SoundManager.self.exit);
    }

    void OnClickBack()
    {
        if (Callback != null)
        {
            // The callback runs before the panel closes, so the caller still sees it open when
            // told of the cancel.
            Callback(false);
        }
        Logment.Instance.SetPageLog(false, "单个角色礼包", "返回按钮", Singleton<UIManager>.mInstance.beforePanelName);
        SoundManager.self.SetEffectAC(SoundManager.self.exit);

        ClosePanel();
    }

    public void ClosePanel()
    {
        Singleton<UIManager>.mInstance.CloseUI(EnumUIType.PanelNewRoleBuyPanel);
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
        // Pops the entry OnEnable pushed, assuming nothing was pushed after it.
        if (Singleton<UIManager>.mInstance.PanelAction.Count >= 1)
        {
            Singleton<UIManager>.mInstance.PanelAction.RemoveAt(Singleton<UIManager>.mInstance.PanelAction.Count - 1);
        }
    }

    /// <summary>
    /// The mapping is not sequential: for example, 13 goes to index 4 and 14 to index 3; unmapped
    /// ids return -1.
    /// </summary>
    private int GetIndex(int chargeId)
    {
        int index = -1;
        switch (chargeId)
        {
            case 10:
                {
                    index = 1;
                }
                break;
            case 11:
                {
                    index = 2;
                }
                break;
            case 12:
                {
                    index = 0;
                }
                break;
            case 13:
                {
                    index = 4;
                }
                break;
            case 14:
                {
                    index = 3;
                }
                break;
            case 17:
                {
                    index = 5;
                }
                break;
        }
        return index;
    }
}

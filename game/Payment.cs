/*
 * A lazily created singleton that wraps LPayment, LPaymentConfigManager, LItemManager, LSDKManager
 * and LAldenia for game code using ItemIdEnum and ChargeIdEnum. Each wrapper casts the enum to
 * int. The purchase paths attach a LogData built with the Buy reason, a count of 1 and
 * LLogPageManager's top page id.
 */
using System;
using UnityEngine;
using LSDK;
/// <summary>
/// 尽量不要直接使用PhoneMonthPayment这个类 所有的接口尽量放置在这里
/// </summary>
public class Payment
{
    private static Payment mInstance;
	private static Action<bool,string> ge;
    public Payment()
    {
    }

    public static Payment Instance
    {
        get
        {
            if (mInstance == null)
            {
                mInstance = new Payment();
            }
            return mInstance;
        }
    }
    /// <summary>
    /// 道具支付
    /// </summary>
    /// <param name="itemId"></param>
    /// <param name="buyBack"></param>
    /// <param name="checkMonth"></param>
    public void StartBuyItem(ItemIdEnum itemId, Action<PayResult,int,int> buyBack, bool checkMonth = true)
    {
        // The count is always 1. The caller's buyBack runs only on Success, so failures and
        // cancels are not reported to it.
        LPayment.Instance.StartBuyItem((int)itemId, 1,
            (PayResult payResult, int chargeId , int count)=>
            {
                if (payResult.code == PayResultCode.Success)
                {
                    if (buyBack != null)
                        buyBack(payResult,chargeId,count);
                    // After a success, the second-gift panel is closed if it exists; otherwise the
                    // role-buy panel is closed. At most one of them is closed.
                    if (UIManager.mInstance.GetUIObject(EnumUIType.PanelNewSecondGiftPanel) != null)
                    {
                        UIManager.mInstance.GetUIObject(EnumUIType.PanelNewSecondGiftPanel).GetComponent<PanelNewSecondGiftPanel>().ClosePanel();
                    }
                    else if(UIManager.mInstance.GetUIObject(EnumUIType.PanelNewRoleBuyPanel) != null)
                    {
                        UIManager.mInstance.GetUIObject(EnumUIType.PanelNewRoleBuyPanel).GetComponent<PanelNewRoleBuyPanel>().ClosePanel();
                    }
                }
            }, LogData.Get(LPayReason.Buy, (int)itemId, 1, LLogPageManager.Instance.TopPageId), false, checkMonth);
    }
    /// <summary>
    /// 取消道具支付
    /// </summary>
    /// <param name="itemId"></param>
    /// <param name="buyBack"></param>
    public void CancelGiftMonthPage(ItemIdEnum itemId, Action<PayResult, int, int> buyBack)
    {
        // Same success-only filtering as StartBuyItem, but no panel is closed.
        LPayment.Instance.CancelGiftMonthPage((int)itemId, 1,
            (PayResult payResult, int chargeId, int count) =>
            {
                if (payResult.code == PayResultCode.Success)
                {
                    if (buyBack != null)
                        buyBack(payResult, chargeId, count);
                }
            }, LogData.Get(LPayReason.Buy, (int)itemId, 1, LLogPageManager.Instance.TopPageId));
    }

    public void StartBuyCharge(ChargeIdEnum chargeId, ItemIdEnum itemId, Action<PayResult, int, int> callback)
    {
        // The callback is passed straight through, so it receives every result code, not only
        // Success.
        LPayment.Instance.StartBuyCharge((int)chargeId, callback, null, LogData.Get(LPayReason.Buy, (int)itemId, 1, LLogPageManager.Instance.TopPageId), true);
    }
    public LPayItem GetPayConfigItem(ItemIdEnum itemId, int count, DealPayReason reason, bool forceMath = false)
    {
        return LPaymentConfigManager.GetPayConfigItem((int)itemId, count, reason, forceMath);        
    }


    public LItem GetItem(ItemIdEnum itemId)
    {
        return LItemManager.Instance.GetItem((int)itemId);
    }
    /// <summary>
    /// 需要激活
    /// </summary>
    /// <param name="itemId"></param>
    /// <param name="num">大于0说明购买，小于0说明消耗</param>
    public bool UseItem(ItemIdEnum itemId, int num, ItemIdEnum forItemId)
    {
        // Consumption is logged with the Use reason against forItemId, with page id -1.
        return LItemManager.Instance.UseItem((int)itemId, num, LogData.Get(LPayReason.Use, (int)forItemId, 1, -1));
    }

    public void AddItem(ItemIdEnum itemId,int num)
    {
        LItemManager.Instance.AddItem((int)itemId, num);
    }

    public void ExitGame()
    {
        if (LSDKManager.Instance == null)
        {
            Debug.Log("LSDKManager.Instance == null");
        }
        if (LSDKManager.Instance.sdkInstance == null)
        {
            Debug.Log("LSDKManager.Instance.sdkInstance == null");
        }
        LSDKManager.Instance.sdkInstance.ExitGame();
    }

    public void GameArchive()
    {
        // Uploads the item data string, and the reply is only logged.
        LAldenia.Instance.GameArchive(LItemManager.Instance.GetItemDataString(),
            (bool result, string data) =>
            {
                Debug.Log("服务器返回数据:" + data);
            });
    }
}

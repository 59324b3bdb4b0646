using System;

namespace LSDK
{
    /// <summary>
    /// 游戏的计费开始监听 (registered with LPayment.SetOnStartPayListener).
    /// OnStart returning true takes the start over: the game then calls callback(doPay, showGift).
    /// OnShowGift returning true means the game shows its own confirm panel and calls callback(accepted).
    /// </summary>
    public interface LOnStartPayListener
    {
        bool OnStart(int chargeId, Action<bool, bool> callback);
        bool OnShowGift(int chargeId, string title, string message, Action<bool> callback);
    }
}

using System;

namespace LSDK
{
    /// <summary>
    /// 包月赠送页参数: title of the item given with the month gift, and the player's answer.
    /// </summary>
    public class MonthGiftCallbackParam
    {
        public string title;
        Action<bool> callback;

        public MonthGiftCallbackParam(string title, Action<bool> callback)
        {
            this.title = title;
            this.callback = callback;
        }

        public void OnPlayerCallback(bool accepted)
        {
            if (callback != null)
            {
                callback(accepted);
            }
        }
    }
}

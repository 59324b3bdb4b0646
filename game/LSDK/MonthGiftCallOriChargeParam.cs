using System;

namespace LSDK
{
    /// <summary>
    /// 包月失败后询问是否购买原计费点: the month charge that failed, the original charge, and the answer.
    /// </summary>
    public class MonthGiftCallOriChargeParam
    {
        public LChargeItem monthCInfo;
        public LChargeItem oriCInfo;
        Action<bool> callback;

        public MonthGiftCallOriChargeParam(LChargeItem monthCInfo, LChargeItem oriCInfo, Action<bool> callback)
        {
            this.monthCInfo = monthCInfo;
            this.oriCInfo = oriCInfo;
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

namespace LSDK
{
    /// <summary>
    /// 计费结果 (every success spelling is the one value Success)
    /// </summary>
    public enum PayResultCode
    {
        Success = 0,
        SUCCESS = Success,
        Sucess = Success,
        Ok = Success,
        Complete = Success,
        计费成功 = Success,
        Failed = 1,
        Cancel = 2,
        NoConfig = 3,
    }

    /// <summary>
    /// 计费结果 (the charge id comes with it as the callback's second argument).
    /// </summary>
    public class PayResult
    {
        public PayResultCode code;

        public PayResult(PayResultCode code)
        {
            this.code = code;
        }
    }
}

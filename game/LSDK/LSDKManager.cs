namespace LSDK
{
    /// <summary>
    /// SDK管理: holds the channel SDK and, on Initialize, registers the game's SDK interface with
    /// LAldenia and its pay listener with LPayment.
    /// </summary>
    public class LSDKManager
    {
        static LSDKManager mInstance;
        public static LSDKManager Instance
        {
            get
            {
                if (mInstance == null)
                {
                    mInstance = new LSDKManager();
                }
                return mInstance;
            }
        }

        /// <summary>渠道SDK (login, exit)</summary>
        public ChannelSDK sdkInstance = new ChannelSDK();

        public void Initialize()
        {
            LAldenia.Instance.RegisterSDKInf(new DefaultSDKInfImpl());
            LPayment.Instance.SetOnStartPayListener(new OnStartPayListener());
        }
    }
}

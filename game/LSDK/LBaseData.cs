using System.Collections.Generic;

namespace LSDK
{
    /// <summary>
    /// 运营商渠道
    /// </summary>
    public enum LGameChannel
    {
        None,
        移动MM,
        移动,
        联通,
        电信,
    }

    /// <summary>
    /// SDK的全局数据: app id, carrier and the server switches fetched by LAldenia.getPackageListData.
    /// </summary>
    public static class LBaseData
    {
        public static int appId;
        public static LGameChannel gameChannel = LGameChannel.None;
        public static bool isNeedCurrencyConfirm;
        public static bool isOpenChannelIcon;
        /// <summary>服务器返回的原始控制数据</summary>
        public static string serverControlData = string.Empty;
        /// <summary>服务器下发的参数 key -> value</summary>
        public static Dictionary<string, string> serverDynamicData = new Dictionary<string, string>();

        /// <summary>
        /// A server switch as bool: "1"/"true" (or any number above 0) is on; a missing key gives defaultValue.
        /// </summary>
        public static bool GetServerParamB(string key, bool defaultValue)
        {
            string value;
            if (!serverDynamicData.TryGetValue(key, out value) || string.IsNullOrEmpty(value))
            {
                return defaultValue;
            }
            double number;
            if (double.TryParse(value, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out number))
            {
                return number > 0;
            }
            bool b;
            return bool.TryParse(value, out b) ? b : defaultValue;
        }
    }
}

using System;

namespace LSDK
{
    /// <summary>
    /// 渠道号. The channel comes from the setting LSDK_CHANNEL (e.g. CMMM, CM, CU, CT, 4399, Oppo,
    /// Huawei, VIVO, 9999999 for debug); unset means no channel.
    /// </summary>
    public static class LChannelID
    {
        public static string Current = Environment.GetEnvironmentVariable("LSDK_CHANNEL") ?? string.Empty;

        static bool Is(string name)
        {
            return string.Equals(Current, name, StringComparison.OrdinalIgnoreCase);
        }

        public static bool IsCMMM { get { return Is("CMMM"); } }
        public static bool IsCM { get { return Is("CM"); } }
        public static bool IsCU { get { return Is("CU"); } }
        public static bool IsCT { get { return Is("CT"); } }
        public static bool Is4399 { get { return Is("4399"); } }
        public static bool IsOppo { get { return Is("Oppo"); } }
        public static bool IsHuawei { get { return Is("Huawei"); } }
        public static bool IsVIVO { get { return Is("VIVO"); } }
    }
}
